// Stand-in for the host's card-index views (Sage.PL.Common.Controls.Views): the card-index control
// around its grid, which exports the grid's rows to Excel and pdf, prints them and copies them; the
// table view of a card-index grid; the view of the user operations history settings.
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Controls.Views
{
    public class CardIndexControl : UserControl, IUniqueElement, IExport
    {
        public CardIndexControl()
        {
            CardIndexGrid = new CardIndexGridControl();
            Content = CardIndexGrid;
            CommandBindings.Add(new CommandBinding(CardIndexGridControlCommands.Refresh, CardIndexGridControlCommands.RefreshExecuted));
        }

        public CardIndexGridControl CardIndexGrid { get; }

        public string UniqueId
        {
            get { return CardIndexGrid.UniqueId; }
            set { CardIndexGrid.UniqueId = value; }
        }

        /// <summary>
        /// Filters the grid by the condition and reads its rows again.
        /// </summary>
        public void SetActiveFilter(string filterString)
        {
            CardIndexGrid.FilterString = filterString;
            CardIndexGrid.Refresh();
        }

        public void CopySelectedToClipboard()
        {
            CardIndexGrid.CopySelectedItemsToClipboard();
        }

        /// <summary>
        /// Saves the grid's rows, or only the selected ones when asked and some are selected, to an
        /// xlsx file the user names, offering the given name.
        /// </summary>
        public void ExportGridDataToExcel(string fileName = null, bool onlySelectedRows = false)
        {
            var selected = CardIndexGrid.GetSelectedRowHandles();
            CardIndexGrid.View.ExportToXlsxFile(fileName, onlySelectedRows && selected.Length > 0 ? selected : null);
        }

        /// <summary>
        /// Prints the grid's rows as a pdf: to a file the user names when asked for a separate file,
        /// else to a file opened at once.
        /// </summary>
        public void ExportGridDataToPdf(bool separateFile = false)
        {
            ExportGridDataToPdf(new string[0], separateFile, false, null);
        }

        /// <summary>
        /// As <see cref="ExportGridDataToPdf(bool)"/>, with header lines above the rows and the date
        /// of the printout, on landscape pages when asked.
        /// </summary>
        public void ExportGridDataToPdf(string[] headerLines, bool separateFile, bool landscape, DateTime? date)
        {
            var lines = date.HasValue ? headerLines.Append("Data wydruku: " + date.Value.ToShortDateString()).ToArray() : headerLines;
            if (separateFile)
            {
                CardIndexGrid.View.ExportToPdfFile(null, landscape, lines);
            }
            else
            {
                CardIndexGrid.View.ShowPdf(landscape, lines);
            }
        }
    }

    public class CardIndexTableView : DevExpress.Xpf.Grid.TableView
    {
        public bool IsSortingEnabled
        {
            get { return DataControl.Table.CanUserSortColumns; }
            set { DataControl.Table.CanUserSortColumns = value; }
        }
    }

    public class UserOperationsHistorySettingsView : UserControl
    {
        public const string Title = "Ustawienia historii operacji użytkowników";
    }
}
