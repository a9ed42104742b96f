/*
 * Declares the routed commands of the RPD view; each is a static instance owned by this class,
 * created once and shared by every binding.
 */
using System.Windows.Input;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Commands
{
    public static class AccountsMarkersRPDUICommands
    {
        /// <summary>
        /// The caption repeats the name exactly as written.
        /// </summary>
        public static readonly RoutedUICommand AccountsMarkersRpd = new RoutedUICommand("AccountsMarkersRpd", "AccountsMarkersRpd", typeof(AccountsMarkersRPDUICommands));
        /// <summary>
        /// The underscore makes O the access key of this caption.
        /// </summary>
        public static readonly RoutedUICommand CalculateRpd = new RoutedUICommand("_Oblicz", "CalculateRpd", typeof(AccountsMarkersRPDUICommands));
        public static readonly RoutedUICommand ExportToExcelRpd = new RoutedUICommand("Eksport do Excela", "ExportToExcelRpd", typeof(AccountsMarkersRPDUICommands));
        /// <summary>
        /// The caption ends in a space.
        /// </summary>
        public static readonly RoutedUICommand PrintRpd = new RoutedUICommand("Wydruk ", "PrintRpd", typeof(AccountsMarkersRPDUICommands));
        public static readonly RoutedUICommand SeparatorVertical = new RoutedUICommand("SeparatorVertical", "SeparatorVertical", typeof(AccountsMarkersRPDUICommands));
    }
}
