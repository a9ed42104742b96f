using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class DocumentsWithoutSettlementUICommands
    {
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(DocumentsWithoutSettlementUICommands));
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("ExportToExcel", "ExportToExcel", typeof(DocumentsWithoutSettlementUICommands));
        public static readonly RoutedUICommand OpenDocument = new RoutedUICommand("OpenDocument", "OpenDocument", typeof(DocumentsWithoutSettlementUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("OpenParameters", "OpenParameters", typeof(DocumentsWithoutSettlementUICommands));
    }
}
