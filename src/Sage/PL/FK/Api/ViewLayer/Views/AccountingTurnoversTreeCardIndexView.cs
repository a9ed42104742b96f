/*
 * Shows account turnovers as a tree of accounts in a tree list, under a toolbar of command plugins
 * that receive this view as their source. Rows are read from the view model through ApplyFilter,
 * which runs on a filter event carrying this view's unique id or when called directly. A double
 * click on a row publishes an event with the row's account. Expand commands queue dispatcher
 * operations in a shared list, which collapse and reload cancel first and IsPendingGroupAction
 * inspects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using Prism.Events;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Events;
using Sage.PL.FK.Api.ViewLayer.Helpers;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Unity;

namespace Sage.PL.FK.Api.ViewLayer.Views
{
    /// <summary>
    /// Obroty na kontach jako drzewo kont: rozwijanie, zwijanie, zaznaczanie i kopiowanie węzłów.
    /// </summary>
    public class AccountingTurnoversTreeCardIndexView : UserControl, IUniqueElement
    {
        private readonly TreeListControl _treeList = new TreeListControl();
        private readonly IAccountingTurnoversTreeViewModel _viewModel;
        /// <summary>
        /// Dispatcher operations queued by the expand helper; they are cancelled before a collapse
        /// or reload so that no queued expansion runs against collapsed or replaced nodes.
        /// </summary>
        private readonly List<DispatcherOperation> _pendingExpansions = new List<DispatcherOperation>();
        private IInstancesRegistry _instancesRegistry;

        public AccountingTurnoversTreeCardIndexView(IAccountingTurnoversTreeViewModel viewModel, IUnityContainer container)
        {
            _viewModel = viewModel;
            // Field names come from nameof, so renaming a row property keeps its column bound.
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountingTurnoversTreeRow.Account), Header = "Konto" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountingTurnoversTreeRow.DebitTurnover), Header = "Obroty Wn" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountingTurnoversTreeRow.CreditTurnover), Header = "Obroty Ma" });
            _treeList.Columns.Add(new GridColumn { FieldName = nameof(AccountingTurnoversTreeRow.Balance), Header = "Saldo" });
            var toolBar = new CardIndexToolBar();
            toolBar.ShowCommandPlugins<AccountingTurnoversTreeRow>(container, this);
            var commandParameter = new CardIndexCommandParam();
            // Commands receive this view as their source through the command parameter.
            commandParameter.Sources.Add(this);
            toolBar.SetCommandParameter(commandParameter);
            DockPanel.SetDock(toolBar, Dock.Top);
            Content = new DockPanel { Children = { toolBar, _treeList } };
            // Without an event aggregator in the container, neither the filter subscription nor
            // the double click handler is attached, and the tree is filled only by direct
            // ApplyFilter calls.
            if (container.IsRegistered<IEventAggregator>())
            {
                var eventAggregator = container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<PubSubEvent<UniqueFilterAppliedEvent<AccountingTurnoversTreeRow>>>().Subscribe(e =>
                {
                    // The event reaches all subscribers for this row type; only the view whose
                    // unique id matches reloads, and a null unique element is ignored while
                    // UniqueId keeps its generated value.
                    if (e.UniqueElement?.UniqueId == UniqueId)
                    {
                        ApplyFilter(e.FilterString);
                    }
                });

                // A double click on an account opens its turnovers per month.
                _treeList.MouseDoubleClick += (s, e) =>
                {
                    // Only a focused node whose content is a turnover row publishes; the arguments
                    // are this view, the account, and this view again.
                    if (_treeList.View.FocusedNode?.Content is AccountingTurnoversTreeRow row)
                    {
                        eventAggregator.GetEvent<AccountingTurnoversTreeViewEvent>().Publish(new AccountingTurnoversTreeViewEventArgs(this, row.Account, this));
                    }
                };
            }
        }

        /// <summary>
        /// Rejestr okien widoku; okno bierze z niego swój numer.
        /// </summary>
        public IInstancesRegistry InstancesRegistry
        {
            get
            {
                return _instancesRegistry;
            }
            set
            {
                _instancesRegistry = value;
                InstanceNumber = value.RegisterInstance();
            }
        }

        public int InstanceNumber { get; private set; }

        /// <summary>
        /// A new GUID for each instance, so a filter event targets a single view unless the id is
        /// overwritten.
        /// </summary>
        public string UniqueId { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Reads the rows for the view's parameters and the filter and shows them as a tree of
        /// accounts.
        /// </summary>
        public void ApplyFilter(string filterString)
        {
            // Pending expansions are cancelled first so they don't act on the nodes about to be
            // replaced.
            CancelAllNodeExpansions();
            TreeListViewHelper.ShowAccountNodes(_treeList, _viewModel.ReadRows(UniqueId, filterString), r => r.Account);
        }

        public TreeListControl GetTreeListControl()
        {
            return _treeList;
        }

        public AccountingTurnoversTreeRow[] GetSelectedRows()
        {
            return _treeList.View.GetSelectedNodes().GetNodesContentOfType<AccountingTurnoversTreeRow>().ToArray();
        }

        public void SelectAll()
        {
            _treeList.View.SelectAll();
        }

        public void UnselectAll()
        {
            _treeList.View.UnselectAll();
        }

        public void CopyToClipboard()
        {
            _treeList.CopySelectedItemsToClipboard();
        }

        public void CollapseAllNodes()
        {
            CancelAllNodeExpansions();
            _treeList.View.CollapseAllNodes();
        }

        /// <summary>
        /// Expands the selected nodes down to the given analytic level.
        /// </summary>
        public void ExpandToLevelSelectedNodes(int level)
        {
            // Marks every node with ActualLevel at or above the given level as a stop point for
            // the helper.
            ExpandSelectedNodes(n => n.ActualLevel >= level);
        }

        /// <summary>
        /// Expands the selected nodes all the way down, leaving card indexes (contractors) closed.
        /// </summary>
        public void ExpandWithoutContractorsSelectedNodes()
        {
            // Stop points are the nodes whose row type is CardIndex.
            ExpandSelectedNodes(n => GetAccountType(n) == AccountType.CardIndex);
        }

        /// <summary>
        /// Expands the selected nodes down to the dictionaries and card indexes, leaving them
        /// closed.
        /// </summary>
        public void ExpandToDictionarySelectedNodes()
        {
            // Stop points are all nodes not of type Account, so dictionaries and card indexes
            // alike.
            ExpandSelectedNodes(n => GetAccountType(n) != AccountType.Account);
        }

        public bool IsPendingGroupAction()
        {
            return TreeListViewHelper.IsAnyPending(_pendingExpansions);
        }

        public void CancelAllNodeExpansions()
        {
            TreeListViewHelper.CancelPending(_pendingExpansions);
        }

        private static AccountType GetAccountType(TreeListNode node)
        {
            // Content that is not a turnover row, or has no row, counts as a plain Account.
            return (node.Content as AccountingTurnoversTreeRow)?.IsDictionary ?? AccountType.Account;
        }

        private void ExpandSelectedNodes(Func<TreeListNode, bool> stopAt)
        {
            TreeListViewHelper.ExpandSelectedNodes(_treeList, stopAt, _pendingExpansions);
        }
    }
}
