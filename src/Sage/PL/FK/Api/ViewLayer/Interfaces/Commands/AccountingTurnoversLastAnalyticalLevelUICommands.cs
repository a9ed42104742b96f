/*
 * Holds the three routed commands of the last analytical level turnovers view; each is a distinct
 * instance owned by this class, even where its name repeats a command elsewhere.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingTurnoversLastAnalyticalLevelUICommands
    {
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("Eksport do Excela", "ExportToExcel", typeof(AccountingTurnoversLastAnalyticalLevelUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("Parametry", "OpenParameters", typeof(AccountingTurnoversLastAnalyticalLevelUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Odśwież", "Refresh", typeof(AccountingTurnoversLastAnalyticalLevelUICommands));
    }
}
