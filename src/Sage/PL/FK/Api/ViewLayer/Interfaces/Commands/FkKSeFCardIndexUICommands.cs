/*
 * Defines two routed UI commands for a KSeF invoice list: bringing invoices into the buffer and
 * posting them with AI.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class FkKSeFCardIndexUICommands
    {
        public static readonly RoutedUICommand OpenImportInvoicesMenu = new RoutedUICommand("Wprowadź do bufora", "OpenImportInvoicesMenu", typeof(FkKSeFCardIndexUICommands));
        public static readonly RoutedUICommand PostWithAI = new RoutedUICommand("Dekretuj z AI", "PostWithAI", typeof(FkKSeFCardIndexUICommands));
    }
}
