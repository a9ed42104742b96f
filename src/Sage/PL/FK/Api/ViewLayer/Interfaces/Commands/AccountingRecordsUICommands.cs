/*
 * Defines the routed commands of the accounting records list as static fields, created once and
 * shared by every view that binds them. Each command's owner is this class, so a binding for
 * Refresh here does not answer the Refresh of another command class, because routed commands match
 * by instance.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountingRecordsUICommands
    {
        /// <summary>
        /// The text is the caption shown by menu items and buttons bound to the command; the name
        /// repeats the field name, as it does for every command here.
        /// </summary>
        public static readonly RoutedUICommand CopyKsefToClipboard = new RoutedUICommand("Kopiuj Nr KSeF", "CopyKsefToClipboard", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand CopyToClipboard = new RoutedUICommand("Kopiuj do schowka", "CopyToClipboard", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand ExportToExcelAccountingRecords = new RoutedUICommand("Eksport do Excela", "ExportToExcelAccountingRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand Note = new RoutedUICommand("Notatka", "Note", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenAccountingTurnoversFromRecords = new RoutedUICommand("Obroty", "OpenAccountingTurnoversFromRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenDocument = new RoutedUICommand("Dokument", "OpenDocument", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenFeatures = new RoutedUICommand("Cechy", "OpenFeatures", typeof(AccountingRecordsUICommands));
        /// <summary>
        /// The underscore in the caption makes O the access key when a menu item shows it as its
        /// header.
        /// </summary>
        public static readonly RoutedUICommand OpenOperation = new RoutedUICommand("_Operacje", "OpenOperation", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand OpenParametersAccountingRecords = new RoutedUICommand("Parametry", "OpenParametersAccountingRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand Preview = new RoutedUICommand("Podgląd", "Preview", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand PrintAccountingRecords = new RoutedUICommand("Wydruk", "PrintAccountingRecords", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Odśwież", "Refresh", typeof(AccountingRecordsUICommands));
        /// <summary>
        /// Caption and name are both Separator, unlike the Polish captions around it.
        /// </summary>
        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(AccountingRecordsUICommands));
        public static readonly RoutedUICommand ShowEDP = new RoutedUICommand("Pokaż Wpis EDP", "ShowEDP", typeof(AccountingRecordsUICommands));
    }
}
