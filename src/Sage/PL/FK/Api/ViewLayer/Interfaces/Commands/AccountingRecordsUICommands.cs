using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingRecordsUICommands
    {
        public static readonly RoutedUICommand CopyKsefToClipboard = new RoutedUICommand("CopyKsefToClipboard", "CopyKsefToClipboard", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand ExportToExcelAccountingRecords = new RoutedUICommand("ExportToExcelAccountingRecords", "ExportToExcelAccountingRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand Note = new RoutedUICommand("Note", "Note", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenAccountingTurnoversFromRecords = new RoutedUICommand("OpenAccountingTurnoversFromRecords", "OpenAccountingTurnoversFromRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenDocument = new RoutedUICommand("OpenDocument", "OpenDocument", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenFeatures = new RoutedUICommand("OpenFeatures", "OpenFeatures", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenOperation = new RoutedUICommand("OpenOperation", "OpenOperation", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenParametersAccountingRecords = new RoutedUICommand("OpenParametersAccountingRecords", "OpenParametersAccountingRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand Preview = new RoutedUICommand("Preview", "Preview", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand PrintAccountingRecords = new RoutedUICommand("PrintAccountingRecords", "PrintAccountingRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh", "Refresh", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand ShowEDP = new RoutedUICommand("ShowEDP", "ShowEDP", typeof(AccountingRecordsUICommands));
    }
}
