using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountsCorrespondenceUICommands
    {
        public static readonly RoutedUICommand ExportToExcel = new RoutedUICommand("ExportToExcel", "ExportToExcel", typeof(AccountsCorrespondenceUICommands));
        public static readonly RoutedUICommand OpenDocument = new RoutedUICommand("OpenDocument", "OpenDocument", typeof(AccountsCorrespondenceUICommands));
        public static readonly RoutedUICommand OpenParameters = new RoutedUICommand("OpenParameters", "OpenParameters", typeof(AccountsCorrespondenceUICommands));
        public static readonly RoutedUICommand Print = new RoutedUICommand("Print", "Print", typeof(AccountsCorrespondenceUICommands));
    }
}
