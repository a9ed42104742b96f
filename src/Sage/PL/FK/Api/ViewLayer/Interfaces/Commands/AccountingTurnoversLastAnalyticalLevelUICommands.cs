using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingTurnoversLastAnalyticalLevelUICommands
    {
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("ExportToExcel", "ExportToExcel", typeof(AccountingTurnoversLastAnalyticalLevelUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("OpenParameters", "OpenParameters", typeof(AccountingTurnoversLastAnalyticalLevelUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh", "Refresh", typeof(AccountingTurnoversLastAnalyticalLevelUICommands));
    }
}
