using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingTurnoversPerMonthUICommands
    {
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("ExportToExcel", "ExportToExcel", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand OpenAccountingRecordsFromTurnoversPerMonth = new RoutedUICommand("OpenAccountingRecordsFromTurnoversPerMonth", "OpenAccountingRecordsFromTurnoversPerMonth", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand OpenAccountingRecordsFromTurnoversPeriodically = new RoutedUICommand("OpenAccountingRecordsFromTurnoversPeriodically", "OpenAccountingRecordsFromTurnoversPeriodically", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("OpenParameters", "OpenParameters", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand Print = new RoutedUICommand("Print", "Print", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh", "Refresh", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(AccountingTurnoversPerMonthUICommands));
    }
}
