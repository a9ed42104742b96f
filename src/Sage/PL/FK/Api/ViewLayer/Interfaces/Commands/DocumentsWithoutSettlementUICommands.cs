/*
 * Defines four routed UI commands for a list of documents without settlement: copying to the
 * clipboard, exporting to Excel, and opening a document or the parameters. Each has a Polish label
 * and this class as owner.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class DocumentsWithoutSettlementUICommands
    {
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("Kopiuj do schowka", "CopyToClipboard", typeof(DocumentsWithoutSettlementUICommands));
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("Eksport do Excela", "ExportToExcel", typeof(DocumentsWithoutSettlementUICommands));
        public static readonly RoutedUICommand OpenDocument = new RoutedUICommand("Dokument", "OpenDocument", typeof(DocumentsWithoutSettlementUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("Parametry", "OpenParameters", typeof(DocumentsWithoutSettlementUICommands));
    }
}
