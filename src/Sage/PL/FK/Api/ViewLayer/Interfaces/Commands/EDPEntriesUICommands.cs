/*
 * Defines nine routed UI commands for EDP entries: add, copy, delete, edit, export, print, preview
 * and show the settlement document, plus one named Separator. Each has this class as owner.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class EDPEntriesUICommands
    {
        public static readonly RoutedUICommand AddNewRecord = new RoutedUICommand("Dodaj", "AddNewRecord", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand CopyRecord = new RoutedUICommand("Kopiuj", "CopyRecord", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand DeleteRecord = new RoutedUICommand("Usuń", "DeleteRecord", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand EditDetails = new RoutedUICommand("Edytuj", "EditDetails", typeof(EDPEntriesUICommands));
        /// <summary>
        /// Its label is the English word Export, while every other label in this class is Polish.
        /// </summary>
        public static readonly RoutedUICommand Export = new RoutedUICommand("Export", "Export", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand PrintRecords = new RoutedUICommand("Wydruk", "PrintRecords", typeof(EDPEntriesUICommands));
        /// <summary>
        /// The command name is Separator but the label is Separator1; unlike the other labels, it
        /// names no action.
        /// </summary>
        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator1", "Separator", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand ShowPreview = new RoutedUICommand("Dokument", "ShowPreview", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand ShowSettlementDocument = new RoutedUICommand("Dokument rozliczający", "ShowSettlementDocument", typeof(EDPEntriesUICommands));
    }
}
