using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class FkKSeFCardIndexUICommands
    {
        public static readonly RoutedUICommand OpenImportInvoicesMenu = new RoutedUICommand("OpenImportInvoicesMenu", "OpenImportInvoicesMenu", typeof(FkKSeFCardIndexUICommands));
        public static readonly RoutedUICommand PostWithAI = new RoutedUICommand("PostWithAI", "PostWithAI", typeof(FkKSeFCardIndexUICommands));
    }
}
