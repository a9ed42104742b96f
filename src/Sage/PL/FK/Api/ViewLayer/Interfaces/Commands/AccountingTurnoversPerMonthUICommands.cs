/*
 * Declares the routed commands of the monthly turnovers view as shared static instances owned by
 * this class. Refresh, ExportToExcel and the others here are separate objects from same-named
 * commands in other classes, so bindings must use these fields.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingTurnoversPerMonthUICommands
    {
        /// <summary>
        /// Each name argument repeats the field name.
        /// </summary>
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("Kopiuj do schowka", "CopyToClipboard", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("Eksport do Excela", "ExportToExcel", typeof(AccountingTurnoversPerMonthUICommands));
        /// <summary>
        /// Caption Zapisy; the periodic variant below differs in both caption and name.
        /// </summary>
        public static readonly RoutedUICommand OpenAccountingRecordsFromTurnoversPerMonth = new RoutedUICommand("Zapisy", "OpenAccountingRecordsFromTurnoversPerMonth", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand OpenAccountingRecordsFromTurnoversPeriodically = new RoutedUICommand("Zapisy w okresie", "OpenAccountingRecordsFromTurnoversPeriodically", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("Parametry", "OpenParameters", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand Print = new RoutedUICommand("Wydruk", "Print", typeof(AccountingTurnoversPerMonthUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Odśwież", "Refresh", typeof(AccountingTurnoversPerMonthUICommands));
        /// <summary>
        /// Separator uses its own name as its caption.
        /// </summary>
        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(AccountingTurnoversPerMonthUICommands));
    }
}
