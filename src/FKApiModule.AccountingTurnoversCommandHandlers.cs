/*
 * Connects the accounting turnovers tree view's routed commands, plus one event-aggregator event,
 * to handlers in this module. Each handler receives the view as the sender and casts it back to
 * AccountingTurnoversTreeCardIndexView. Most can-execute checks share the same gates: no pending
 * group action on the view (CanExecuteAnyOperation), at least one visible row, and no collection
 * loading. Refresh and opening accounting records first set filter parameters and then hand work
 * to the thread pool, sending UI changes back through the application Dispatcher. The expand
 * handlers temporarily select every row when the user has selected nothing, because the view's
 * expand operations act only on selected nodes.
 */
using Prism.Events;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Module;
using Sage.PL.Common.Styles.Generic;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Events;
using Sage.PL.FK.Api.Interfaces.Export;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.OnlineLicencing.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Unity;

namespace Sage.PL.FK.Api.Module {
    public partial class FKApiModule {
        /// <summary>
        /// Called once to wire the handlers; each RegisterCommand pairs a command with its execute
        /// handler and can-execute check. The expand, collapse and analytics-level commands share
        /// CanExecuteAnyOperation, so all of them are disabled together while the view reports a
        /// pending group action.
        /// </summary>
        private void AccountingTurnoversRegisterRoutedUICommandsHandlers() {
            // The per-month handler takes event args directly, so it is subscribed here; the
            // toolbar command at 68 reaches the same handler through
            // RedirectToOpenAccountingTurnoversPerMonthExecuted, which builds those args from the
            // focused row.
            _container.Resolve<IEventAggregator>()
               .GetEvent<AccountingTurnoversTreeViewEvent>()
               .Subscribe(
                    OpenAccountingTurnoversPerMonthExecuted);

            shellNavigator.RegisterCommand(
                            AccountingTurnoversUICommands.OpenParametersAccountingTurnovers,
                            OpenParametersAccountingTurnoversExecuted,
                            CanExecuteOpenParametersAccountingTurnovers);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.Refresh,
                AccountingTurnoversRefreshExecuted,
                CanExecuteTurnoversRefresh);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.PrintAccountingTurnovers,
                PrintAccountingTurnoversExecuted,
                CanExecutePrintAccountingTurnovers);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExportToExcelAccountingTurnovers,
                ExportTurnoversToExcelExecuted,
                CanExecuteExportTurnoversToExcel);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.OpenAccountingRecordsFromTurnovers,
                OpenAccountingRecordsFromTurnoversExecuted,
                CanExecuteOpenAccountingRecordsFromTurnovers);


            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.CancelAllExpandOperationsAccountingTurnovers,
                CancelAllExpandOperations,
                CanExecuteCancelAllExpandOperations);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.OpenAccountingTurnoversPerMonth,
                RedirectToOpenAccountingTurnoversPerMonthExecuted,
                CanExecuteOpenAccountingTurnoversPerMonth);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandAll,
                ExpandAllExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandToCards,
                ExpandToCardsExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandAnalytics,
                null,
                CanExecuteAnyOperation);

            // The five level commands share one handler, which tells them apart by the command's
            // Name (see ExpandAnalyticsExecuted).
            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandAnalytics1Level,
                ExpandAnalyticsExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandAnalytics2Level,
                ExpandAnalyticsExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandAnalytics3Level,
                ExpandAnalyticsExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandAnalytics4Level,
                ExpandAnalyticsExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.ExpandAnalytics5Level,
                ExpandAnalyticsExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.CollapseAll,
                CollapseAllExecuted,
                CanExecuteAnyOperation);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.CopyToClipboard,
                CopyToClipboardAccountingTurnoversExecuted,
                CanExecuteCopyToClipboard);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.SelectAll,
                SelectAllAccountingTurnoversExecuted,
                CanExecuteSelectAll);

            shellNavigator.RegisterCommand(
                AccountingTurnoversUICommands.UnselectAll,
                UnselectAllAccountingTurnoversExecuted,
                CanExecuteUnselectAll);
        }

        /// <summary>
        /// This is the inverse of CanExecuteAnyOperation: cancel is enabled exactly while the view
        /// has a pending group action, which is when the expand and collapse commands are disabled.
        /// Any other sender disables it.
        /// </summary>
        private void CanExecuteCancelAllExpandOperations(
            object sender, CanExecuteRoutedEventArgs e) {
            if (sender is AccountingTurnoversTreeCardIndexView accountingTurnoversTreeCardIndexView) {
                e.CanExecute = accountingTurnoversTreeCardIndexView.IsPendingGroupAction();
            } else {
                e.CanExecute = false;
            }
        }

        private void CancelAllExpandOperations(
            object sender, ExecutedRoutedEventArgs e) {
            if (sender is AccountingTurnoversTreeCardIndexView accountingTurnoversTreeCardIndexView) {
                accountingTurnoversTreeCardIndexView.CancelAllNodeExpansions();
            }
        }

        #region OpenParametersAccountingTurnovers

        /// <summary>
        /// The parameters window stays available whether or not the view has rows; only a loading
        /// collection disables it.
        /// </summary>
        private void CanExecuteOpenParametersAccountingTurnovers(
            object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = !IsLoadingCollection(e);
        }

        private void OpenParametersAccountingTurnoversExecuted(
            object sender, ExecutedRoutedEventArgs e) {

            SaveOpenWindowTelemetry(
                "Obroty na kontach - parametry - otwarcie",
                100,
                "Button/First Entry");

            // A sender that is not the turnovers view becomes null here and is passed on as is.
            AccountingTurnoversTreeCardIndexView accountingTurnoversTreeCardIndexView = sender as AccountingTurnoversTreeCardIndexView;
            ShowParametersAccountingTurnovers(accountingTurnoversTreeCardIndexView);
        }
        #endregion
        #region AccountingTurnoversRefresh

        /// <summary>
        /// Three gates are applied in order. The first is CanExecuteAnyOperation, which blocks the
        /// command during a pending group action. The second requires a non-zero visible row count:
        /// a view with 0 visible rows, or a sender that is not the view (count null), gives false.
        /// The third blocks it while the collection is loading.
        /// </summary>
        private void CanExecuteTurnoversRefresh(object sender, CanExecuteRoutedEventArgs e) {
            CanExecuteAnyOperation(sender, e);
            if (!e.CanExecute) {
                return;
            }
            try {
                int? count = (sender as AccountingTurnoversTreeCardIndexView)
                    ?.GetTreeListControl().VisibleRowCount;
                e.CanExecute = count > 0 && count != null && !IsLoadingCollection(e);
            } catch {
                e.CanExecute = false;
            }
        }

        private void AccountingTurnoversRefreshExecuted(
            object sender, ExecutedRoutedEventArgs e) {
            try {
                // Returns quietly when access is refused, before the loading panel is shown, so
                // the panel is never left visible.
                if (!AuthorizeAccountingRecordsAccess()) {
                    return;
                }

                ICardIndexGridLoadingPanel cardIndexGridLoadingPanel = null;
                // The loading panel is optional; it is found only when the command parameter is a
                // CardIndexCommandParam that exposes one.
                if (e.Parameter is CardIndexCommandParam commandParam) {
                    cardIndexGridLoadingPanel = commandParam.GetInterface<ICardIndexGridLoadingPanel>();
                    if (cardIndexGridLoadingPanel != null) {
                        cardIndexGridLoadingPanel.ShowLoadingPanel = true;
                    }
                }

                var accountingTurnoversCardIndexView = sender as AccountingTurnoversTreeCardIndexView;

                var accountingTurnoversCardIndexFilterManager =
                    _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();

                // The parameters XDocument is read on the calling thread, before the task starts,
                // and is captured by the lambda.
                var xDocumentAccountingTurnovers =
                    FindAccountingTurnoversCardIndexForSender(sender)
                        .GetXDocument();

                var metadataDTOFactory = _container.Resolve<Common.Metadata.API.Services.IMetadataDTOFactory>();
                // The handler returns without waiting for this task. Each step inside is sent to
                // the UI thread with Dispatcher.Invoke, which blocks the pool thread until that
                // step finishes, so the finally block runs only after the filter has been set or
                // has failed.
                Task.Run(() => {
                    // Holds the text of the first exception thrown while setting parameters or the
                    // filter; it stays empty on success.
                    string message = string.Empty;
                    try {
                        System.Windows.Application.Current.Dispatcher.Invoke(() => {
                            accountingTurnoversCardIndexFilterManager
                                .SetParametersFor(accountingTurnoversCardIndexView, xDocumentAccountingTurnovers.ToString());

                            string filterString = accountingTurnoversCardIndexFilterManager.CreateFilterStringFor(accountingTurnoversCardIndexView);
                            SetAccountingTurnoversFilter(accountingTurnoversCardIndexView, filterString);
                        });
                    } catch (Exception ex) {
                        message = ex.Message;
                    } finally {
                        // Runs whether or not setting the filter threw, so the panel is always
                        // hidden and the grid is always refreshed, even with the old filter.
                        System.Windows.Application.Current.Dispatcher.Invoke(() => {
                            if (cardIndexGridLoadingPanel != null) {
                                cardIndexGridLoadingPanel.ShowLoadingPanel = false;
                            }
                            CardIndexGridControlCommands.RefreshExecuted(sender, e);
                        });
                    }

                    // The error is shown after the refresh, on the UI thread.
                    if (!string.IsNullOrWhiteSpace(message)) {
                        System.Windows.Application.Current.Dispatcher.Invoke(() => { return showMessage.ShowError(message, null); });
                    }
                });
            } catch (Exception ex) {
                // This covers only the synchronous part (authorization, resolving services and
                // reading the XDocument); failures inside the task are reported through message
                // instead.
                showMessage.ShowError(ex.Message, null);
            }
        }
        #endregion
        #region PrintAccountingTurnovers

        /// <summary>
        /// Uses the same three gates as CanExecuteTurnoversRefresh.
        /// </summary>
        private void CanExecutePrintAccountingTurnovers(object sender, CanExecuteRoutedEventArgs e) {
            CanExecuteAnyOperation(sender, e);
            if (!e.CanExecute) {
                return;
            }

            try {
                int? count = (sender as AccountingTurnoversTreeCardIndexView)
                    ?.GetTreeListControl().VisibleRowCount;
                e.CanExecute = count > 0 && count != null && !IsLoadingCollection(e);
            } catch {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Builds the print parameters from the card index data found for the sender, whereas the
        /// Excel export takes them from the filter manager. A failure in CreateFromData and a
        /// sender that is not the view both end in the error message below.
        /// </summary>
        private void PrintAccountingTurnoversExecuted(
            object sender, ExecutedRoutedEventArgs e) {
            try {
                var accountingTurnoverParameters = _container.Resolve<Common.Metadata.API.Services.IMetadataDTOFactory>().CreateFromData<AccountingTurnoverParameters>(
                    FindAccountingTurnoversCardIndexForSender(sender));

                var exporter = _container.Resolve<ITreeListCardIndexExport<AccountingTurnoversTreeCardIndexView, AccountingTurnoverParameters>>();
                var selectedView = sender as AccountingTurnoversTreeCardIndexView;
                if (selectedView != null) {
                    exporter.ExportToPDF(selectedView, accountingTurnoverParameters);
                } else {
                    throw new Exception("Nie powiodła się operacja eksport do pdf");
                }
            } catch (Exception ex) {
                showMessage.ShowError(ex.Message, null);
            }
        }

        #endregion

        #region ExportTurnoversToExcel

        /// <summary>
        /// Uses the same three gates as CanExecuteTurnoversRefresh.
        /// </summary>
        private void CanExecuteExportTurnoversToExcel(object sender, CanExecuteRoutedEventArgs e) {
            CanExecuteAnyOperation(sender, e);
            if (!e.CanExecute) {
                return;
            }

            try {
                int? count = (sender as AccountingTurnoversTreeCardIndexView)
                    ?.GetTreeListControl().VisibleRowCount;
                e.CanExecute = count > 0 && count != null && !IsLoadingCollection(e);
            } catch {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// view and selectedView are the same cast of sender; the parameters are built from the
        /// filter manager's stored parameters for that view before the null check.
        /// </summary>
        private void ExportTurnoversToExcelExecuted(object sender, ExecutedRoutedEventArgs e) {
            try {
                var accountingTurnoversCardIndexFilterManager = _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();
                var metadataDTOFactory = _container.Resolve<Common.Metadata.API.Services.IMetadataDTOFactory>();
                var view = sender as AccountingTurnoversTreeCardIndexView;
                var accountingTurnoverParameters = metadataDTOFactory.CreateFromData<AccountingTurnoverParameters>(
                    accountingTurnoversCardIndexFilterManager.GetParametersFor(view));

                var exporter = _container.Resolve<ITreeListCardIndexExport<AccountingTurnoversTreeCardIndexView, AccountingTurnoverParameters>>();
                var selectedView = sender as AccountingTurnoversTreeCardIndexView;
                if (selectedView != null) {
                    exporter.ExportToExcel(selectedView, accountingTurnoverParameters);
                } else {
                    throw new Exception("Nie powiodła się operacja eksport do excel");
                }
            } catch (Exception ex) {
                showMessage.ShowError(ex.Message, null);
            }
        }
        #endregion
        #region OpenAccountingRecordsFromTurnovers

        /// <summary>
        /// Unlike refresh, print and export, this skips CanExecuteAnyOperation, so it stays enabled
        /// during a pending group action as long as rows are visible and nothing is loading.
        /// </summary>
        private void CanExecuteOpenAccountingRecordsFromTurnovers(object sender, CanExecuteRoutedEventArgs e) {
            try {
                int? count = (sender as AccountingTurnoversTreeCardIndexView)
                    ?.GetTreeListControl().VisibleRowCount;
                e.CanExecute = count > 0 && count != null && !IsLoadingCollection(e);
            } catch {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Opens a new numbered accounting records view, filtered by the accounts of the selected
        /// turnover rows. The parameters are applied on the thread pool, and a continuation reports
        /// the result. The unique id blocks a second run on the same element while this method
        /// runs. It is removed when this method returns, which can be before parametersTask
        /// finishes.
        /// </summary>
        private void OpenAccountingRecordsFromTurnoversExecuted(
            object sender, ExecutedRoutedEventArgs e) {
            var uniqueId = (sender as IUniqueElement)?.UniqueId;
            var ownsUniqueId = false;
            try {
                // ownsUniqueId becomes true only when the add succeeds. Because || short-circuits,
                // authorization is checked only for the call that now owns the id.
                if (!(ownsUniqueId = TryAddExecutingUniqueId(uniqueId)) ||
                    !AuthorizeAccountingRecordsAccess()) {
                    return;
                }

                var accountingRecordsCardIndexFilterManager =
                    _container.Resolve<IAccountingRecordsCardIndexFilterManager>();

                var viewTask =
                    ShowNewNumberedAccountingRecordsCardIndexView();

                // Reading Result waits until the new view exists; its grid's loading panel is used
                // only if the grid implements ICardIndexGridLoadingPanel.
                ICardIndexGridLoadingPanel cardIndexGridLoadingPanel =
                    viewTask?.Result?.CardIndexGrid as ICardIndexGridLoadingPanel;

                if (cardIndexGridLoadingPanel != null) {
                    cardIndexGridLoadingPanel.ShowLoadingPanel = true;
                }

                var selectedRows =
                    (sender as AccountingTurnoversTreeCardIndexView)
                    .GetSelectedRows();
                // The selected rows decide which accounts the new records view is filtered by; see
                // PrepareAccountingRecordsParameters.
                var xDocumentAccountingRecords = PrepareAccountingRecordsParameters(
                    sender,
                    accountingRecordsCardIndexFilterManager,
                    viewTask?.Result,
                    selectedRows);

                var parametersTask = Task.Run(() =>
                    accountingRecordsCardIndexFilterManager
                    .SetParametersFor(
                        viewTask?.Result,
                        xDocumentAccountingRecords.ToString()));

                SaveOpenWindowTelemetry(
                    "Zapisy na kontach - otwarcie",
                    50,
                    "Obroty");

                // The continuation runs after SetParametersFor ends in any way, and it always
                // shows one information message.
                parametersTask.ContinueWith(task => {
                    string exceptionMessage = string.Empty;

                    // IsFaulted must be tested first, because a faulted task also reports
                    // IsCompleted. For example, inner exceptions "A" and "B" produce "A", a
                    // newline, "B" and a newline.
                    if (task.IsFaulted) {
                        foreach (var exception in task.Exception.InnerExceptions) {
                            exceptionMessage += exception.Message + Environment.NewLine;
                        }
                    } else if (task.IsCompleted) {
                        exceptionMessage = "Zestawienie rozrachunków wprowadzono poprawnie.";
                    }

                    if (cardIndexGridLoadingPanel != null) {
                        // The continuation runs off the UI thread, so the panel is hidden through
                        // the Dispatcher.
                        Application.Current.Dispatcher.Invoke(() => {
                            cardIndexGridLoadingPanel.ShowLoadingPanel = false;
                        });
                    }

                    showMessage.ShowInformation(exceptionMessage, default);
                });
            } catch (Exception ex) {
                showMessage.ShowError(ex.Message, null);
            } finally {
                // Only the call that added the id removes it, so a refused second call leaves the
                // running one's id in place.
                if (ownsUniqueId) {
                    TryRemoveExecutingUniqueId(uniqueId);
                }
            }
        }

        /// <summary>
        /// Opens the per-month view for the account of the focused row. Nothing happens when no row
        /// is focused (InvalidRowHandle) or when the focused row is not an
        /// AccountingTurnoversTreeRow.
        /// </summary>
        private void RedirectToOpenAccountingTurnoversPerMonthExecuted(
            object sender, ExecutedRoutedEventArgs e) {
            var accountingTurnoversView = sender as AccountingTurnoversTreeCardIndexView;
            var accountingTurnoversTreeListControl = accountingTurnoversView.GetTreeListControl();
            var focusedRowHandle = accountingTurnoversTreeListControl.View.FocusedRowHandle;
            if (focusedRowHandle != DevExpress.Xpf.Grid.GridControl.InvalidRowHandle) {
                AccountingTurnoversTreeRow accountingTurnoversTreeRow =
                    accountingTurnoversTreeListControl.GetRow(focusedRowHandle) as AccountingTurnoversTreeRow;
                if (accountingTurnoversTreeRow != null) {
                    var account = accountingTurnoversTreeRow.Account;
                    var openAccountingTurnoversPerMonthParams = new AccountingTurnoversTreeViewEventArgs(sender, account, accountingTurnoversView);
                    OpenAccountingTurnoversPerMonthExecuted(openAccountingTurnoversPerMonthParams);
                }
            }
        }

        /// <summary>
        /// Always enabled; the execute handler decides whether there is a usable focused row.
        /// </summary>
        private void CanExecuteOpenAccountingTurnoversPerMonth(
            object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = true;

        /// <summary>
        /// With no selection, all rows are selected, expanded and then unselected again, so the
        /// whole tree is expanded. With a user selection, only those nodes are expanded and the
        /// selection is kept.
        /// </summary>
        private void ExpandAllExecuted(object sender, ExecutedRoutedEventArgs e) {
            var view = sender as AccountingTurnoversTreeCardIndexView;
            if (view != null) {
                bool execFromAllNodes = view.GetSelectedRows().Length == 0;
                if (execFromAllNodes) {
                    view.SelectAll();
                }
                view.ExpandWithoutContractorsSelectedNodes();
                if (execFromAllNodes) {
                    view.UnselectAll();
                }
            }
        }

        /// <summary>
        /// Follows the same select-all-if-empty pattern as ExpandAllExecuted, but expands the
        /// selected nodes with ExpandToDictionarySelectedNodes.
        /// </summary>
        private void ExpandToCardsExecuted(object sender, ExecutedRoutedEventArgs e) {
            var view = sender as AccountingTurnoversTreeCardIndexView;
            if (view != null) {
                bool execFromAllNodes = view.GetSelectedRows().Length == 0;
                if (execFromAllNodes) {
                    view.SelectAll();
                }
                view.ExpandToDictionarySelectedNodes();
                if (execFromAllNodes) {
                    view.UnselectAll();
                }
            }
        }

        /// <summary>
        /// Starts from the turnovers parameters stored for the view and hands them to the records
        /// filter manager to build parameters for uid, the new records view. With selected rows,
        /// the Account element is replaced by their accounts joined with ";": rows for 201 and 202
        /// give "201;202". A null or empty selection keeps the stored Account value.
        /// </summary>
        private XDocument PrepareAccountingRecordsParameters(
           object sender,
           IAccountingRecordsCardIndexFilterManager accountingRecordsCardIndexFilterManager,
           IUniqueElement uid, ICollection<AccountingTurnoversTreeRow> selectedRows = null) {
            var accountingTurnoversCardIndexFilterManager = _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();
            var selectedView = sender as AccountingTurnoversTreeCardIndexView;
            var xDocument = accountingTurnoversCardIndexFilterManager.GetParametersFor(selectedView).GetXDocument();

            if (selectedRows != null && selectedRows.Count > 0) {
                var accounts = string.Join(";", selectedRows.Select(dto => dto.Account).ToArray());
                // The root element must contain an Account element; if it does not, Element
                // returns null and SetValue throws.
                xDocument.Root.Element("Account").SetValue(accounts);
            }

            return accountingRecordsCardIndexFilterManager.CreateParametersFromTurnoversFor(uid, xDocument);
        }

        /// <summary>
        /// Expands the selected nodes, or all nodes when nothing is selected, down to the level
        /// given by the command. A command that is not a RoutedUICommand, or a sender that is not
        /// the view, does nothing.
        /// </summary>
        private void ExpandAnalyticsExecuted(object sender, ExecutedRoutedEventArgs e) {
            var view = sender as AccountingTurnoversTreeCardIndexView;
            if (view != null) {
                if (e.Command is RoutedUICommand routedUICommand) {
                    bool execFromAllNodes = view.GetSelectedRows().Length == 0;
                    try {
                        if (execFromAllNodes) {
                            view.SelectAll();
                        }
                        // Matching relies on each command's Name equalling the static member name
                        // given by nameof; a command with any other name reaches the default
                        // branch and throws.
                        switch (routedUICommand.Name) {
                            case nameof(AccountingTurnoversUICommands.ExpandAnalytics1Level):
                            view.ExpandToLevelSelectedNodes(1);
                            break;
                            case nameof(AccountingTurnoversUICommands.ExpandAnalytics2Level):
                            view.ExpandToLevelSelectedNodes(2);
                            break;
                            case nameof(AccountingTurnoversUICommands.ExpandAnalytics3Level):
                            view.ExpandToLevelSelectedNodes(3);
                            break;
                            case nameof(AccountingTurnoversUICommands.ExpandAnalytics4Level):
                            view.ExpandToLevelSelectedNodes(4);
                            break;
                            case nameof(AccountingTurnoversUICommands.ExpandAnalytics5Level):
                            view.ExpandToLevelSelectedNodes(5);
                            break;
                            default:
                            throw new ArgumentException("Nieobsługiwana operacja rozwijania w oknie obrotów.");
                        }
                    } finally {
                        if (execFromAllNodes) {
                            view.UnselectAll();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the expand handlers, this always clears the selection, including one the user
        /// made.
        /// </summary>
        private void CollapseAllExecuted(object sender, ExecutedRoutedEventArgs e) {
            var view = sender as AccountingTurnoversTreeCardIndexView;
            if (view != null) {
                view.CollapseAllNodes();
                view.UnselectAll();
            }
        }

        /// <summary>
        /// Called directly as the first gate by the refresh, print and export checks, which return
        /// early when it gives false. For the view it sets Handled, so the can-execute query stops
        /// routing there. Any other sender leaves the command enabled.
        /// </summary>
        private void CanExecuteAnyOperation(
            object sender, CanExecuteRoutedEventArgs e) {
            var view = sender as AccountingTurnoversTreeCardIndexView;
            if (view != null) {
                e.CanExecute = !view.IsPendingGroupAction();
                e.Handled = true;
            } else {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Copies from the turnovers view passed as the sender.
        /// </summary>
        private void CopyToClipboardAccountingTurnoversExecuted(
            object sender, ExecutedRoutedEventArgs e)
            => (sender as AccountingTurnoversTreeCardIndexView).CopyToClipboard();

        /// <summary>
        /// Select all and unselect all are disabled only while the collection is loading, not
        /// during a pending group action.
        /// </summary>
        private void CanExecuteSelectAll(
            object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = !IsLoadingCollection(e);

        private void SelectAllAccountingTurnoversExecuted(
            object sender, ExecutedRoutedEventArgs e)
            => (sender as AccountingTurnoversTreeCardIndexView).SelectAll();

        private void CanExecuteUnselectAll(
            object sender, CanExecuteRoutedEventArgs e)
            => e.CanExecute = !IsLoadingCollection(e);

        private void UnselectAllAccountingTurnoversExecuted(
            object sender, ExecutedRoutedEventArgs e)
            => (sender as AccountingTurnoversTreeCardIndexView).UnselectAll();
        #endregion
    }
}
