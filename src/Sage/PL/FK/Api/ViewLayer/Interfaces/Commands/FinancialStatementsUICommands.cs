using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class FinancialStatementsUICommands
    {
        public static readonly RoutedUICommand CollapseAll = new RoutedUICommand("CollapseAll", "CollapseAll", typeof(FinancialStatementsUICommands));
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("CopyToClipboard", "CopyToClipboard", typeof(FinancialStatementsUICommands));
        public static readonly RoutedUICommand ExpandAll = new RoutedUICommand("ExpandAll", "ExpandAll", typeof(FinancialStatementsUICommands));
        public static readonly RoutedUICommand OpenParametersFinancialStatements = new RoutedUICommand("OpenParametersFinancialStatements", "OpenParametersFinancialStatements", typeof(FinancialStatementsUICommands));
        public static readonly RoutedUICommand RefreshFinancialStatements = new RoutedUICommand("RefreshFinancialStatements", "RefreshFinancialStatements", typeof(FinancialStatementsUICommands));
    }
}
