using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountsMarkersUICommands
    {
        public static readonly RoutedUICommand ChooseAccountJpkKRMarkers = new RoutedUICommand("ChooseAccountJpkKRMarkers", "ChooseAccountJpkKRMarkers", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ChooseAccountJpkPDMarkers = new RoutedUICommand("ChooseAccountJpkPDMarkers", "ChooseAccountJpkPDMarkers", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand CollapseAll = new RoutedUICommand("CollapseAll", "CollapseAll", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand CopyKRMarkersToAnalyticalAccounts = new RoutedUICommand("CopyKRMarkersToAnalyticalAccounts", "CopyKRMarkersToAnalyticalAccounts", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand DeleteKRFromSelectedAccounts = new RoutedUICommand("DeleteKRFromSelectedAccounts", "DeleteKRFromSelectedAccounts", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand DeletePDFromSelectedAccounts = new RoutedUICommand("DeletePDFromSelectedAccounts", "DeletePDFromSelectedAccounts", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAll = new RoutedUICommand("ExpandAll", "ExpandAll", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics = new RoutedUICommand("ExpandAnalytics", "ExpandAnalytics", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics1Level = new RoutedUICommand("ExpandAnalytics1Level", "ExpandAnalytics1Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics2Level = new RoutedUICommand("ExpandAnalytics2Level", "ExpandAnalytics2Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics3Level = new RoutedUICommand("ExpandAnalytics3Level", "ExpandAnalytics3Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics4Level = new RoutedUICommand("ExpandAnalytics4Level", "ExpandAnalytics4Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandAnalytics5Level = new RoutedUICommand("ExpandAnalytics5Level", "ExpandAnalytics5Level", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExpandToCards = new RoutedUICommand("ExpandToCards", "ExpandToCards", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ExportToExcelAccountsMarkers = new RoutedUICommand("ExportToExcelAccountsMarkers", "ExportToExcelAccountsMarkers", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand Note = new RoutedUICommand("Note", "Note", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand OpenParametersAccountsMarkers = new RoutedUICommand("OpenParametersAccountsMarkers", "OpenParametersAccountsMarkers", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand OverrideKrMarker = new RoutedUICommand("OverrideKrMarker", "OverrideKrMarker", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand PrintAccountsMarkers = new RoutedUICommand("PrintAccountsMarkers", "PrintAccountsMarkers", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand RefreshAccountsMarkers = new RoutedUICommand("RefreshAccountsMarkers", "RefreshAccountsMarkers", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand SeparatorHorizontal = new RoutedUICommand("SeparatorHorizontal", "SeparatorHorizontal", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand SeparatorVertical = new RoutedUICommand("SeparatorVertical", "SeparatorVertical", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowBalanceArrangement = new RoutedUICommand("ShowBalanceArrangement", "ShowBalanceArrangement", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowIncomeTaxSettlementSection = new RoutedUICommand("ShowIncomeTaxSettlementSection", "ShowIncomeTaxSettlementSection", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowNonTaxAccounts = new RoutedUICommand("ShowNonTaxAccounts", "ShowNonTaxAccounts", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand ShowProfitAndLossArrangement = new RoutedUICommand("ShowProfitAndLossArrangement", "ShowProfitAndLossArrangement", typeof(AccountsMarkersUICommands));
        public static readonly RoutedUICommand UnselectAll = new RoutedUICommand("UnselectAll", "UnselectAll", typeof(AccountsMarkersUICommands));
    }
}
