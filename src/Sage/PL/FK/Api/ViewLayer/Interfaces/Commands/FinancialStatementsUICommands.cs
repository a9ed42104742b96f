/*
 * Defines five routed UI commands for financial statements: collapsing or expanding all nodes,
 * copying to the clipboard, and opening the parameters or refreshing.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class FinancialStatementsUICommands
    {
        public static readonly RoutedUICommand CollapseAll = new RoutedUICommand("Zwiń wszystko", "CollapseAll", typeof(FinancialStatementsUICommands));
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("Kopiuj do schowka", "CopyToClipboard", typeof(FinancialStatementsUICommands));
        public static readonly RoutedUICommand ExpandAll = new RoutedUICommand("Rozwiń wszystko", "ExpandAll", typeof(FinancialStatementsUICommands));
        /// <summary>
        /// This command and the next use their command name as their label. A control that shows
        /// Text therefore displays the identifier, not a Polish caption.
        /// </summary>
        public static readonly RoutedUICommand OpenParametersFinancialStatements = new RoutedUICommand("OpenParametersFinancialStatements", "OpenParametersFinancialStatements", typeof(FinancialStatementsUICommands));
        public static readonly RoutedUICommand RefreshFinancialStatements = new RoutedUICommand("RefreshFinancialStatements", "RefreshFinancialStatements", typeof(FinancialStatementsUICommands));
    }
}
