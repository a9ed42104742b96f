/*
 * Shows accounts with their JPK markers as a tree of accounts, under a toolbar of command plugins
 * that get this view as their source. Rows are read from the view model at construction and again
 * each time the view model raises ParametersChanged, run on this control's dispatcher. Marker
 * updates are written into the row objects already shown, and the tree is refreshed without a new
 * read. Expansion requests queue dispatcher operations in a shared list that reload and collapse
 * cancel first. Exports go through the injected exporter together with the view model's
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Export;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.ViewLayer.Helpers;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Views;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Nadawanie znaczników JPK_KR_PD: drzewo kont bieżącego roku z ich znacznikami.
    /// </summary>
    public class AccountsMarkersTreeCardIndexView : UserControl, ITreeListView, IGridDataOperations, IViewDataProvider, IKeyboardFocusable
    {
        private readonly TreeListControl _treeList = new TreeListControl();
        private readonly AccountsMarkersTreeViewModel _viewModel;
        private readonly ITreeListCardIndexExport<AccountsMarkersTreeCardIndexView, AccountsMarkersParameters> _export;
        /// <summary>
        /// Expansions queued by the helper; cancelled before a reload or a collapse.
        /// </summary>
        private readonly List<DispatcherOperation> _pendingExpansions = new List<DispatcherOperation>();

        public AccountsMarkersTreeCardIndexView(AccountsMarkersTreeViewModel viewModel,
            ITreeListCardIndexExport<AccountsMarkersTreeCardIndexView, AccountsMarkersParameters> export, IUnityContainer container)
        {
            _viewModel = viewModel;
            _export = export;
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.Account), Header = "Konto" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.AccountShortcut), Header = "Nazwa" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.JpkMarkerKR1), Header = "Znacznik KR1" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.JpkMarkerKR2), Header = "Znacznik KR2" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.JpkMarkerKR1Ext), Header = "Nadpisany KR1" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.JpkMarkerKR2Ext), Header = "Nadpisany KR2" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.JpkMarkerPD), Header = "Znacznik PD" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountsMarkersTreeRow.Note), Header = "Notatka" });
            var toolBar = new CardIndexToolBar();
            toolBar.ShowCommandPlugins<AccountsMarkersTreeRow>(container, this);
            var commandParameter = new CardIndexCommandParam();
            commandParameter.Sources.Add(this);
            toolBar.SetCommandParameter(commandParameter);
            DockPanel.SetDock(toolBar, Dock.Top);
            Content = new DockPanel { Children = { toolBar, _treeList } };
            // Dispatcher.Invoke runs the reload on this control's dispatcher thread and blocks the
            // raiser until it ends.
            _viewModel.ParametersChanged += (s, e) => Dispatcher.Invoke(RefreshData);
            // Initial load, so the tree is filled before any parameters change.
            RefreshData();
        }

        /// <summary>
        /// Okno parametrów otwarto już dla tego widoku.
        /// </summary>
        public bool IsOpened { get; set; }

        public bool IsAnyNodeSelected
        {
            get { return _treeList.View.GetSelectedNodes().Any(); }
        }

        public int VisibleRowCount
        {
            get { return _treeList.VisibleRowCount; }
        }

        public AccountsMarkersParameters GetAccountsMarkersParameters()
        {
            return _viewModel.Parameters;
        }

        public TreeListControl GetTreeListControl()
        {
            return _treeList;
        }

        public void CheckAndSelectAllVisibleNodes()
        {
            _treeList.View.SelectAll();
        }

        public void UncheckAndUnselectAllNodes()
        {
            _treeList.View.UnselectAll();
        }

        public IEnumerable<TreeListNode> GetSelectedNodes()
        {
            return _treeList.View.GetSelectedNodes();
        }

        /// <summary>
        /// Keeps only the selected nodes whose content is a T.
        /// </summary>
        public List<T> GetSelectedNodesData<T>()
        {
            return GetSelectedNodes().GetNodesContentOfType<T>().ToList();
        }

        public T GetFocusedNodeData<T>()
        {
            // Gives default(T) when nothing is focused or the focused content is not a T.
            return _treeList.View.FocusedNode?.Content is T row ? row : default(T);
        }

        public void RefreshSelectedNodes()
        {
            _treeList.RefreshData();
        }

        public void UpdateAndRefreshNodes((List<(int AccountId, string Account, string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD)> Markers, JpkMarkersType MarkersType) updatedMarkers,
            IEnumerable<TreeListNode> nodes = null, bool isKRMarkersOverride = false)
        {
            // Indexes the updates by account id; for a duplicate id the last entry wins, because
            // the indexer overwrites.
            var markers = new Dictionary<int, (int AccountId, string Account, string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD)>();
            foreach (var marker in updatedMarkers.Markers)
            {
                markers[marker.AccountId] = marker;
            }

            // Without a node list, all nodes of the tree are updated; rows whose account id has no
            // update are skipped.
            foreach (var row in (nodes ?? _treeList.View.GetAllNodes()).GetNodesContentOfType<AccountsMarkersTreeRow>())
            {
                if (!markers.TryGetValue(row.AccountId, out var marker))
                {
                    continue;
                }

                // PD updates touch only the PD marker. Other types write KR1 and KR2: into the
                // override fields when isKRMarkersOverride is set, and into the base fields
                // otherwise. For example, a KR update with the flag for account id 7 sets
                // JpkMarkerKR1Ext and JpkMarkerKR2Ext on that row and leaves JpkMarkerKR1 as it
                // was.
                if (updatedMarkers.MarkersType == JpkMarkersType.PD)
                {
                    row.JpkMarkerPD = marker.JpkMarkerPD;
                }
                else if (isKRMarkersOverride)
                {
                    row.JpkMarkerKR1Ext = marker.JpkMarkerKR1;
                    row.JpkMarkerKR2Ext = marker.JpkMarkerKR2;
                }
                else
                {
                    row.JpkMarkerKR1 = marker.JpkMarkerKR1;
                    row.JpkMarkerKR2 = marker.JpkMarkerKR2;
                }
            }

            // Rows are changed in place, so the tree is refreshed to show the new values.
            _treeList.RefreshData();
        }

        public bool IsPendingGroupAction()
        {
            return TreeListViewHelper.IsAnyPending(_pendingExpansions);
        }

        public void CollapseAllNodes()
        {
            // Pending expansions are cancelled so that none reopens nodes after the collapse.
            TreeListViewHelper.CancelPending(_pendingExpansions);
            _treeList.View.CollapseAllNodes();
        }

        public void CopyToClipboard()
        {
            _treeList.CopySelectedItemsToClipboard();
        }

        public void ExpandVisibleNodes(string expandMode)
        {
            // Only the two named modes are accepted; any other string, null included, throws
            // ArgumentOutOfRangeException.
            switch (expandMode)
            {
                case "WithoutContractors":
                    // Stop points are the nodes of type CardIndex.
                    ExpandSelectedNodes(n => GetAccountType(n) == AccountType.CardIndex);
                    break;
                case "ToDictionariesAndCardIndexes":
                    // Stop points are dictionaries and card indexes, meaning any node not of type
                    // Account.
                    ExpandSelectedNodes(n => GetAccountType(n) != AccountType.Account);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(expandMode), expandMode, "Nieobsługiwany sposób rozwijania drzewa kont.");
            }
        }

        public void ExpandVisibleNodesToLevel(int level)
        {
            // Nodes with ActualLevel at or above the given level are stop points.
            ExpandSelectedNodes(n => n.ActualLevel >= level);
        }

        public void ExportToExcel()
        {
            _export.ExportToExcel(this, _viewModel.Parameters);
        }

        public void ExportToPDF()
        {
            _export.ExportToPDF(this, _viewModel.Parameters);
        }

        public void Print()
        {
            _treeList.View.Print();
        }

        /// <summary>
        /// Reads the accounts and their markers again and shows them as a tree of accounts.
        /// </summary>
        public void RefreshData()
        {
            // Queued expansions are cancelled before the nodes are replaced.
            TreeListViewHelper.CancelPending(_pendingExpansions);
            TreeListViewHelper.ShowAccountNodes(_treeList, _viewModel.ReadRows(), r => r.Account);
        }

        /// <summary>
        /// The value kept under the key (BalanceArrangementId, ProfitAndLossArrangementId, UnitType,
        /// ShowOnlyAssignedPositions), or the type's default when there is none.
        /// </summary>
        public T GetData<T>(string key)
        {
            // Gives default(T) both when the key is missing and when the stored value is not a T;
            // a boxed int requested as string gives null.
            return _viewModel.Data.TryGetValue(key, out var value) && value is T data ? data : default(T);
        }

        public void SetKeyboardFocus()
        {
            Keyboard.Focus(_treeList);
        }

        private static AccountType GetAccountType(TreeListNode node)
        {
            // Content other than a marker row counts as Account.
            return (node.Content as AccountsMarkersTreeRow)?.IsDictionary ?? AccountType.Account;
        }

        private void ExpandSelectedNodes(Func<TreeListNode, bool> stopAt)
        {
            TreeListViewHelper.ExpandSelectedNodes(_treeList, stopAt, _pendingExpansions);
        }
    }
}
