/*
 * Holds the four routed commands of the accounts correspondence view as shared static instances
 * owned by this class.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountsCorrespondenceUICommands
    {
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("Eksport do Excela", "ExportToExcel", typeof(AccountsCorrespondenceUICommands));
        /// <summary>
        /// Caption Dokument, like OpenDocument of the records commands, but on a separate instance.
        /// </summary>
        public static readonly RoutedUICommand OpenDocument = new RoutedUICommand("Dokument", "OpenDocument", typeof(AccountsCorrespondenceUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("Parametry", "OpenParameters", typeof(AccountsCorrespondenceUICommands));
        /// <summary>
        /// The only command here with an English caption, identical to its name.
        /// </summary>
        public static readonly RoutedUICommand Print = new RoutedUICommand("Print", "Print", typeof(AccountsCorrespondenceUICommands));
    }
}
