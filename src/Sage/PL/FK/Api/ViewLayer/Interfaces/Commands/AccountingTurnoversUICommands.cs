/*
 * Declares the routed commands of the turnovers tree view, created once and shared. The owner type
 * is this class, so these are separate instances from the same-named commands of
 * AccountsMarkersUICommands, which repeat many of the same captions; handlers registered for one
 * set do not run for the other.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingTurnoversUICommands
    {
        /// <summary>
        /// The caption equals the name, so a bound menu item would show this identifier exactly as
        /// written.
        /// </summary>
        public static readonly RoutedUICommand CancelAllExpandOperationsAccountingTurnovers = new RoutedUICommand("CancelAllExpandOperationsAccountingTurnovers", "CancelAllExpandOperationsAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand CollapseAll = new RoutedUICommand("Zwiń wszystkie konta do syntetyk", "CollapseAll", typeof(AccountingTurnoversUICommands));
        /// <summary>
        /// The caption ends in a space, which is part of the displayed text.
        /// </summary>
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("Kopiuj do schowka ", "CopyToClipboard", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAll = new RoutedUICommand("Rozwiń do końca (bez Kontrahentów)", "ExpandAll", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics = new RoutedUICommand("Rozwiń analityki", "ExpandAnalytics", typeof(AccountingTurnoversUICommands));
        /// <summary>
        /// The five level commands share one caption prefix and differ only in the digit and the
        /// name; the prefix is kept verbatim.
        /// </summary>
        public static readonly RoutedUICommand ExpandAnalytics1Level = new RoutedUICommand("Rozwiń analityki~/!Do 1 poziomu", "ExpandAnalytics1Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics2Level = new RoutedUICommand("Rozwiń analityki~/!Do 2 poziomu", "ExpandAnalytics2Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics3Level = new RoutedUICommand("Rozwiń analityki~/!Do 3 poziomu", "ExpandAnalytics3Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics4Level = new RoutedUICommand("Rozwiń analityki~/!Do 4 poziomu", "ExpandAnalytics4Level", typeof(AccountingTurnoversUICommands));
        /// <summary>
        /// The highest level offered here is 5.
        /// </summary>
        public static readonly RoutedUICommand ExpandAnalytics5Level = new RoutedUICommand("Rozwiń analityki~/!Do 5 poziomu", "ExpandAnalytics5Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandToCards = new RoutedUICommand("Rozwiń do kartotek i słowników", "ExpandToCards", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExportToExcelAccountingTurnovers = new RoutedUICommand("Eksport do Excela", "ExportToExcelAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        /// <summary>
        /// Caption Zapisy, the same text as the records command of the monthly view, but on a
        /// different instance.
        /// </summary>
        public static readonly RoutedUICommand OpenAccountingRecordsFromTurnovers = new RoutedUICommand("Zapisy", "OpenAccountingRecordsFromTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand OpenAccountingTurnoversPerMonth = new RoutedUICommand("Obroty miesięcznie", "OpenAccountingTurnoversPerMonth", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand OpenParametersAccountingTurnovers = new RoutedUICommand("Parametry", "OpenParametersAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand PrintAccountingTurnovers = new RoutedUICommand("Wydruk", "PrintAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Odśwież", "Refresh", typeof(AccountingTurnoversUICommands));
        /// <summary>
        /// The caption ends in two spaces, as does the caption of UnselectAll.
        /// </summary>
        public static readonly RoutedUICommand SelectAll = new RoutedUICommand("Zaznacz wszystko  ", "SelectAll", typeof(AccountingTurnoversUICommands));
        /// <summary>
        /// Caption SeparatorHorizontal1 differs from the name SeparatorHorizontal, so code reading
        /// the name gets the shorter form.
        /// </summary>
        public static readonly RoutedUICommand SeparatorHorizontal = new RoutedUICommand("SeparatorHorizontal1", "SeparatorHorizontal", typeof(AccountingTurnoversUICommands));
        /// <summary>
        /// Caption and name are both SeparatorVertical.
        /// </summary>
        public static readonly RoutedUICommand SeparatorVertical = new RoutedUICommand("SeparatorVertical", "SeparatorVertical", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand UnselectAll = new RoutedUICommand("Odznacz wszystko  ", "UnselectAll", typeof(AccountingTurnoversUICommands));
    }
}
