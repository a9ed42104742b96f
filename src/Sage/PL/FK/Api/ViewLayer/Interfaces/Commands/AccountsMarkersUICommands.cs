/*
 * Declares the routed commands of the account markers tree view: marker choice, copy and removal,
 * tree expansion, printing and export, and views of related settings. Every field is static, so
 * each command is created once and shared, and its owner is this class. Same-named commands in
 * AccountingTurnoversUICommands are different instances, which bindings keep apart even where the
 * captions are equal.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountsMarkersUICommands
    {
        /// <summary>
        /// The underscore makes K the access key; the PD command below uses P, so the two stay
        /// distinct in one menu.
        /// </summary>
        public static readonly RoutedUICommand ChooseAccountJpkKRMarkers = new RoutedUICommand("Znaczniki _KR", "ChooseAccountJpkKRMarkers", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ChooseAccountJpkPDMarkers = new RoutedUICommand("Znaczniki _PD", "ChooseAccountJpkPDMarkers", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// Same caption as CollapseAll of the turnovers commands, but a separate instance.
        /// </summary>
        public static readonly RoutedUICommand CollapseAll = new RoutedUICommand("Zwiń wszystkie konta do syntetyk", "CollapseAll", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand CopyKRMarkersToAnalyticalAccounts = new RoutedUICommand("Skopiuj znaczniki KR z zaznaczonego konta do ostatniego poziomu analityki", "CopyKRMarkersToAnalyticalAccounts", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// The caption ends in a space, as in the turnovers commands.
        /// </summary>
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("Kopiuj do schowka ", "CopyToClipboard", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// KR and PD removal are separate commands, each with its own name.
        /// </summary>
        public static readonly RoutedUICommand DeleteKRFromSelectedAccounts = new RoutedUICommand("Usuń znaczniki KR z zaznaczonych kont", "DeleteKRFromSelectedAccounts", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand DeletePDFromSelectedAccounts = new RoutedUICommand("Usuń znaczniki PD z zaznaczonych kont", "DeletePDFromSelectedAccounts", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAll = new RoutedUICommand("Rozwiń do końca (bez Kontrahentów)", "ExpandAll", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics = new RoutedUICommand("Rozwiń analityki", "ExpandAnalytics", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// Five level commands, 1 to 5, share a caption prefix and differ in digit and name; the
        /// prefix stays verbatim.
        /// </summary>
        public static readonly RoutedUICommand ExpandAnalytics1Level = new RoutedUICommand("Rozwiń analityki~/!Do 1 poziomu", "ExpandAnalytics1Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics2Level = new RoutedUICommand("Rozwiń analityki~/!Do 2 poziomu", "ExpandAnalytics2Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics3Level = new RoutedUICommand("Rozwiń analityki~/!Do 3 poziomu", "ExpandAnalytics3Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics4Level = new RoutedUICommand("Rozwiń analityki~/!Do 4 poziomu", "ExpandAnalytics4Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics5Level = new RoutedUICommand("Rozwiń analityki~/!Do 5 poziomu", "ExpandAnalytics5Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandToCards = new RoutedUICommand("Rozwiń do kartotek i słowników", "ExpandToCards", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// The name ends with AccountsMarkers, so it differs from ExportToExcel in other classes by
        /// name as well as by instance.
        /// </summary>
        public static readonly RoutedUICommand ExportToExcelAccountsMarkers = new RoutedUICommand("Eksport do Excela", "ExportToExcelAccountsMarkers", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// Caption Notatka, the same as Note in the records commands, but on a distinct instance.
        /// </summary>
        public static readonly RoutedUICommand Note = new RoutedUICommand("Notatka", "Note", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand OpenParametersAccountsMarkers = new RoutedUICommand("Parametry", "OpenParametersAccountsMarkers", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// The name spells Kr in mixed case, unlike KR in the other names here; anything that looks
        /// commands up by name must use this exact form.
        /// </summary>
        public static readonly RoutedUICommand OverrideKrMarker = new RoutedUICommand("Nadpisz znaczniki KR w słownikach", "OverrideKrMarker", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// The caption ends in a space.
        /// </summary>
        public static readonly RoutedUICommand PrintAccountsMarkers = new RoutedUICommand("Wydruk ", "PrintAccountsMarkers", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// Named RefreshAccountsMarkers rather than Refresh as in the turnovers commands, though
        /// the caption is the same.
        /// </summary>
        public static readonly RoutedUICommand RefreshAccountsMarkers = new RoutedUICommand("Odśwież", "RefreshAccountsMarkers", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// Caption SeparatorHorizontal1 differs from the name SeparatorHorizontal.
        /// </summary>
        public static readonly RoutedUICommand SeparatorHorizontal = new RoutedUICommand("SeparatorHorizontal1", "SeparatorHorizontal", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// Caption and name are both SeparatorVertical.
        /// </summary>
        public static readonly RoutedUICommand SeparatorVertical = new RoutedUICommand("SeparatorVertical", "SeparatorVertical", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowBalanceArrangement = new RoutedUICommand("Układ bilansu", "ShowBalanceArrangement", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowIncomeTaxSettlementSection = new RoutedUICommand("Sekcja RPD", "ShowIncomeTaxSettlementSection", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowNonTaxAccounts = new RoutedUICommand("Konta NKUP", "ShowNonTaxAccounts", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowProfitAndLossArrangement = new RoutedUICommand("Układ RZiS", "ShowProfitAndLossArrangement", typeof(AccountsMarkersUICommands));
        /// <summary>
        /// The caption ends in two spaces, which are part of the displayed text.
        /// </summary>
        public static readonly RoutedUICommand UnselectAll = new RoutedUICommand("Odznacz wszystko  ", "UnselectAll", typeof(AccountsMarkersUICommands));
    }
}
