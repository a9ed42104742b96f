using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class OpeningTurnoversUICommands
    {
        public static readonly RoutedUICommand ExportToExcelOpeningTurnovers = new RoutedUICommand("ExportToExcelOpeningTurnovers", "ExportToExcelOpeningTurnovers", typeof(OpeningTurnoversUICommands));
        public static readonly RoutedUICommand PrintPdfOpeningTurnovers = new RoutedUICommand("PrintPdfOpeningTurnovers", "PrintPdfOpeningTurnovers", typeof(OpeningTurnoversUICommands));
    }
}
