// Stand-in for the host's card-index grid commands (Sage.PL.Common.Controls.Commands): refreshing
// the grid of the element a command reached.
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;

namespace Sage.PL.Common.Controls.Commands
{
    public static class CardIndexGridControlCommands
    {
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Odśwież", nameof(Refresh), typeof(CardIndexGridControlCommands));

        /// <summary>
        /// Reads the rows of the sender's grid again, with the grid's loading panel shown meanwhile.
        /// </summary>
        public static void RefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var grid = FindGrid(sender);
            if (grid == null)
            {
                return;
            }

            grid.ShowLoadingPanel = true;
            try
            {
                grid.RefreshData();
            }
            finally
            {
                grid.ShowLoadingPanel = false;
            }
        }

        public static void RefreshExecutedWithoutBusyIndicator(object sender, ExecutedRoutedEventArgs e)
        {
            FindGrid(sender)?.RefreshData();
        }

        /// <summary>
        /// The element itself when it is a grid, else the first grid among its logical children.
        /// </summary>
        private static DataControlBase FindGrid(object element)
        {
            if (element is DataControlBase grid)
            {
                return grid;
            }

            return element is DependencyObject parent
                ? LogicalTreeHelper.GetChildren(parent).OfType<object>().Select(FindGrid).FirstOrDefault(g => g != null)
                : null;
        }
    }
}
