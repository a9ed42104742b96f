using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingTurnoversUICommands
    {
        public static readonly RoutedUICommand CancelAllExpandOperationsAccountingTurnovers = new RoutedUICommand("CancelAllExpandOperationsAccountingTurnovers", "CancelAllExpandOperationsAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand CollapseAll = new RoutedUICommand("CollapseAll", "CollapseAll", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAll = new RoutedUICommand("ExpandAll", "ExpandAll", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics = new RoutedUICommand("ExpandAnalytics", "ExpandAnalytics", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics1Level = new RoutedUICommand("ExpandAnalytics1Level", "ExpandAnalytics1Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics2Level = new RoutedUICommand("ExpandAnalytics2Level", "ExpandAnalytics2Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics3Level = new RoutedUICommand("ExpandAnalytics3Level", "ExpandAnalytics3Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics4Level = new RoutedUICommand("ExpandAnalytics4Level", "ExpandAnalytics4Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandAnalytics5Level = new RoutedUICommand("ExpandAnalytics5Level", "ExpandAnalytics5Level", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExpandToCards = new RoutedUICommand("ExpandToCards", "ExpandToCards", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand ExportToExcelAccountingTurnovers = new RoutedUICommand("ExportToExcelAccountingTurnovers", "ExportToExcelAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand OpenAccountingRecordsFromTurnovers = new RoutedUICommand("OpenAccountingRecordsFromTurnovers", "OpenAccountingRecordsFromTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand OpenAccountingTurnoversPerMonth = new RoutedUICommand("OpenAccountingTurnoversPerMonth", "OpenAccountingTurnoversPerMonth", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand OpenParametersAccountingTurnovers = new RoutedUICommand("OpenParametersAccountingTurnovers", "OpenParametersAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand PrintAccountingTurnovers = new RoutedUICommand("PrintAccountingTurnovers", "PrintAccountingTurnovers", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh", "Refresh", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand SelectAll = new RoutedUICommand("SelectAll", "SelectAll", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand SeparatorHorizontal = new RoutedUICommand("SeparatorHorizontal", "SeparatorHorizontal", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand SeparatorVertical = new RoutedUICommand("SeparatorVertical", "SeparatorVertical", typeof(AccountingTurnoversUICommands));
        public static readonly RoutedUICommand UnselectAll = new RoutedUICommand("UnselectAll", "UnselectAll", typeof(AccountingTurnoversUICommands));
    }
}
