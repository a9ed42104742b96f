using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.ViewLayer.Helpers;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Sprawozdania finansowe: obroty i salda kont jako drzewo kont, dostępne pod nazwą
    /// treeListControl, z przyciskami górnej części nad nim.
    /// </summary>
    public class FinancialStatementsCardIndexView : UserControl
    {
        private readonly TreeListControl _treeList = new TreeListControl();

        public FinancialStatementsCardIndexView(FinancialStatementsCardIndexViewModel viewModel, FinancialStatementsCardIndexTopPluginViewModel topPlugin, IUnityContainer container)
        {
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(FinancialStatementsCardIndexDTO.Account), Header = "Konto" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(FinancialStatementsCardIndexDTO.DebitAmount), Header = "Obroty Wn" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(FinancialStatementsCardIndexDTO.CreditAmount), Header = "Obroty Ma" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(FinancialStatementsCardIndexDTO.Balance), Header = "Saldo" });
            NameScope.SetNameScope(this, new NameScope());
            RegisterName("treeListControl", _treeList);
            var toolBar = new CardIndexToolBar();
            toolBar.ShowCommandPlugins<FinancialStatementsCardIndexDTO>(container, this);
            DockPanel.SetDock(toolBar, Dock.Top);
            var top = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Children =
                {
                    new Button { Content = "Parametry", Command = topPlugin.OpenParametersCommand },
                    new Button { Content = "Odśwież", Command = topPlugin.RefreshCommand },
                },
            };
            DockPanel.SetDock(top, Dock.Top);
            Content = new DockPanel { Children = { top, toolBar, _treeList } };
            DataContext = viewModel;
            viewModel.PropertyChanged += (s, e) => Dispatcher.BeginInvoke(() =>
                TreeListViewHelper.ShowAccountNodes(_treeList, viewModel.Rows, r => r.Account));
            _ = viewModel.RefreshDataAsync();
        }

        public void CopyToClipboard()
        {
            _treeList.CopySelectedItemsToClipboard();
        }
    }
}
