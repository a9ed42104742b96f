using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class EDPEntriesUICommands
    {
        public static readonly RoutedUICommand AddNewRecord = new RoutedUICommand("AddNewRecord", "AddNewRecord", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand CopyRecord = new RoutedUICommand("CopyRecord", "CopyRecord", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand DeleteRecord = new RoutedUICommand("DeleteRecord", "DeleteRecord", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand EditDetails = new RoutedUICommand("EditDetails", "EditDetails", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand Export = new RoutedUICommand("Export", "Export", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand PrintRecords = new RoutedUICommand("PrintRecords", "PrintRecords", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand Separator = new RoutedUICommand("Separator", "Separator", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand ShowPreview = new RoutedUICommand("ShowPreview", "ShowPreview", typeof(EDPEntriesUICommands));
        public static readonly RoutedUICommand ShowSettlementDocument = new RoutedUICommand("ShowSettlementDocument", "ShowSettlementDocument", typeof(EDPEntriesUICommands));
    }
}
