/*
 * Defines two routed UI commands for opening turnovers, an Excel export and a PDF printout, with
 * Polish labels and this class as owner.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class OpeningTurnoversUICommands
    {
        public static readonly RoutedUICommand ExportToExcelOpeningTurnovers = new RoutedUICommand("Eksport do Excela", "ExportToExcelOpeningTurnovers", typeof(OpeningTurnoversUICommands));
        public static readonly RoutedUICommand PrintPdfOpeningTurnovers = new RoutedUICommand("Wydruk PDF", "PrintPdfOpeningTurnovers", typeof(OpeningTurnoversUICommands));
    }
}
