/*
 * Shows income tax settlement positions in a grid under a toolbar of command plugins. The grid is
 * bound to the view model's Rows and rebinds whenever the view model raises any property change.
 * Editing follows the view model's edit mode, read once at construction. Export, PDF and focus
 * methods act directly on the grid.
 */
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Views;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Rozliczenie podatku dochodowego JPK_KR_PD: pozycje z kwotami obliczonymi, korektami i
    /// kwotami końcowymi.
    /// </summary>
    public class AccountsMarkersRPDView : UserControl, IKeyboardFocusable
    {
        /// <summary>
        /// Passed as the title when the PDF is shown.
        /// </summary>
        private const string Title = "Rozliczenie Podatku Dochodowego JPK_KR_PD";
        private readonly GridControl _grid = new GridControl();

        public AccountsMarkersRPDView(AccountsMarkersRPDViewModel viewModel, IUnityContainer container)
        {
            _grid.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersRPDRow.Symbol), Header = "Symbol" });
            _grid.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersRPDRow.Description), Header = "Opis" });
            _grid.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersRPDRow.JpkMarkerPD), Header = "Znacznik PD" });
            _grid.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersRPDRow.CalculatedAmount), Header = "Kwota obliczona" });
            _grid.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersRPDRow.CorrectionAmount), Header = "Korekta" });
            _grid.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersRPDRow.FinalAmount), Header = "Kwota końcowa" });
            _grid.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersRPDRow.Note), Header = "Notatka" });
            // Read once; a later change of EditMode does not reach the grid, since the handler
            // below only rebinds the rows.
            _grid.View.AllowEditing = viewModel.EditMode;
            _grid.ItemsSource = viewModel.Rows;
            // Any property change, not only Rows, rebinds the grid to the current Rows collection.
            viewModel.PropertyChanged += (s, e) => _grid.ItemsSource = viewModel.Rows;
            var toolBar = new CardIndexToolBar();
            // Unlike the tree views, no command parameter is set on this toolbar.
            toolBar.ShowCommandPlugins<AccountsMarkersRPDRow>(container, this);
            DockPanel.SetDock(toolBar, Dock.Top);
            Content = new DockPanel { Children = { toolBar, _grid } };
            DataContext = viewModel;
        }

        public void ExportToExcel()
        {
            _grid.View.ExportToXlsxFile("Rozliczenie_podatku_dochodowego_JPK_KR_PD");
        }

        public void ExportToPDF()
        {
            _grid.View.ShowPdf(false, Title);
        }

        public void SetKeyboardFocus()
        {
            Keyboard.Focus(_grid);
        }
    }
}
