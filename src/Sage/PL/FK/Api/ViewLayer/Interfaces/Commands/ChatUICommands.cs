/*
 * Holds one routed UI command whose label and command name are both ShowOnlineHelpDialog, for
 * views to bind to.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class ChatUICommands
    {
        public static readonly RoutedUICommand ShowOnlineHelpDialog = new RoutedUICommand("ShowOnlineHelpDialog", "ShowOnlineHelpDialog", typeof(ChatUICommands));
    }
}
