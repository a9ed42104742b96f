/*
 * Handles the commands of the accounts-markers tree view: expanding and collapsing levels,
 * selecting and unselecting, copying to the clipboard, editing account notes and assigning JPK
 * markers to the selected accounts. Each handler gets the view's interfaces from the command
 * parameter through GetInterface, does its work and reports any exception through showMessage
 * instead of letting it leave the handler. Marker assignment runs in stages: it validates the
 * selection, flags KR rows that sit under a dictionary node, checks availability, opens the marker
 * dialog, then saves on a background task and updates the tree on the UI thread. While that save
 * runs, the shared _isLoading flag is set, and the can-execute check reads it to disable the
 * command.
 */
using AutoMapper;
using DevExpress.Xpf.Grid;
using Prism.Modularity;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Tools;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Views;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Unity;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Wykonanie polecenia rozwinięcia do kartotek i słowników
        /// </summary>
        private void AccountsMarkersExpandToDictionaryExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var view = GetInterface<ITreeListView>(e.Parameter);
                var dataOperationsService = GetInterface<IGridDataOperations>(e.Parameter);
                // The selection state is read before anything changes it. When the user had
                // selected nothing, every visible node is checked only for this expansion and
                // unchecked again afterwards. An existing user selection is left untouched.
                bool isAnyNodeSelected = view.IsAnyNodeSelected;

                if (!isAnyNodeSelected)
                    view.CheckAndSelectAllVisibleNodes();

                // The string key tells the data operations service which level to expand the
                // visible nodes to.
                dataOperationsService.ExpandVisibleNodes("ToDictionariesAndCardIndexes");

                // This is skipped when the expansion throws, so in that case the temporary full
                // selection stays in place and only the error is shown.
                if (!isAnyNodeSelected)
                    view.UncheckAndUnselectAllNodes();

                // Telemetry is recorded only after the expansion has succeeded, because an
                // exception jumps straight to the catch.
                TelemetryTrackPageView(20, "Rozwiń do kartotek i słowników");
            }
            catch (Exception ex)
            {
                // Every handler here uses this pattern: the exception becomes an error message
                // built with GetMessage(500), so a failing command never propagates out of the
                // routed-command machinery.
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Wykonanie polecenia zwinięcia wszystkich poziomów
        /// </summary>
        private void AccountsMarkersCollapseAllExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetInterface<IGridDataOperations>(e.Parameter).CollapseAllNodes();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Wykonanie polecenia Kopiowania do schowka
        /// </summary>
        private void AccountsMarkersCopyToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetInterface<IGridDataOperations>(e.Parameter).CopyToClipboard();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Wykonanie polecenia Zaznacz wszystko 
        /// </summary>
        private void AccountsMarkersSelectAllExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetInterface<ITreeListView>(e.Parameter).CheckAndSelectAllVisibleNodes();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Wykonanie polecenia Odznacz wszystko 
        /// </summary>
        private void AccountsMarkersUnselectAllExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetInterface<ITreeListView>(e.Parameter).UncheckAndUnselectAllNodes();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Wykonanie polecenia Rozwiń Analityki {Poziom}
        /// </summary>
        private void AccountsMarkersExpandAnalyticsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Only a RoutedUICommand has the Name that the switch below dispatches on. Any
                // other command type makes the handler do nothing at all.
                if (e.Command is RoutedUICommand command)
                {
                    var view = GetInterface<ITreeListView>(e.Parameter);
                    var dataOperationsService = GetInterface<IGridDataOperations>(e.Parameter);
                    // This uses the same temporary select-all pattern as the dictionary expansion:
                    // it is applied only when the user had no selection.
                    bool isAnyNodeSelected = view.IsAnyNodeSelected;

                    if (!isAnyNodeSelected)
                        view.CheckAndSelectAllVisibleNodes();

                    // Telemetry is logged before the switch, so an unsupported command name is
                    // still counted.
                    TelemetryTrackPageView(10, "Rozwiń analityki");

                    // The level comes from the command's name. For example, ExpandAnalytics3Level
                    // leads to ExpandVisibleNodesToLevel(3). Any other name throws
                    // ArgumentOutOfRangeException, which the catch shows as an error, and the
                    // temporary selection is then not cleared.
                    switch (command.Name)
                    {
                        case nameof(AccountsMarkersUICommands.ExpandAnalytics1Level):
                            dataOperationsService.ExpandVisibleNodesToLevel(1);
                            break;
                        case nameof(AccountsMarkersUICommands.ExpandAnalytics2Level):
                            dataOperationsService.ExpandVisibleNodesToLevel(2);
                            break;
                        case nameof(AccountsMarkersUICommands.ExpandAnalytics3Level):
                            dataOperationsService.ExpandVisibleNodesToLevel(3);
                            break;
                        case nameof(AccountsMarkersUICommands.ExpandAnalytics4Level):
                            dataOperationsService.ExpandVisibleNodesToLevel(4);
                            break;
                        case nameof(AccountsMarkersUICommands.ExpandAnalytics5Level):
                            dataOperationsService.ExpandVisibleNodesToLevel(5);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("command.Name", command.Name, "Nieobsługiwana operacja rozwijania w oknie Nadawania znaczników.");
                    }

                    if (!isAnyNodeSelected)
                        view.UncheckAndUnselectAllNodes();
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Pobiera wartość znacznika ładowania DataGridControl we wskazanym  CardIndex.
        /// </summary>     
        private bool IsAccountsMarkersLoadingCollection(CanExecuteRoutedEventArgs e)
        {
            bool result = false;
            // When the parameter is not a CardIndexCommandParam, the as-cast gives null and
            // cardIndex is null.
            var cardIndex = (e.Parameter as CardIndexCommandParam)?.GetInterface<App.Interfaces.Lists.ICardIndexGrid>();

            //W przypadku kontrolek BaseGridControl lub CardIndexGridControl stosujemy bardziej szczegółową walidację,
            //wykrywając faktyczną aktywność.
            if (cardIndex is CardIndexGridControl ctrl)
                result = ctrl.ShowLoadingPanel || ctrl.RefreshingCollection;
            else if (cardIndex is null)
                result = _isLoading;

            // A CardIndexGridControl counts as loading when it shows its loading panel or is
            // refreshing its collection. _isLoading, which the background marker save sets, is
            // consulted only when no grid came with the parameter. A grid of any other type leaves
            // the result false.
            return result;
        }

        /// <summary>
        /// Wykonanie polecenia Otwórz parametry przypisania znaczników na kontach
        /// </summary>
        private void OpenParametersAccountsMarkersExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Only the tree card-index view can supply the parameters. A command raised from
                // any other sender is ignored without a message.
                if (sender is AccountsMarkersTreeCardIndexView view)
                {
                    var parameters = view.GetAccountsMarkersParameters();

                    _container.Resolve<IAccountsMarkersViewUIService>().ShowAccountsMarkersParameters(parameters);
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Walidacja poprawności aktywności polecenia wyboru znaczników kont.
        /// </summary>
        private void CanExecuteChooseAccountJpkMarkers(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var view = GetInterface<ITreeListView>(e.Parameter);
                // The choose-markers command is enabled only when at least one node is selected
                // and nothing is loading.
                e.CanExecute = view.IsAnyNodeSelected && !IsAccountsMarkersLoadingCollection(e);
            }
            catch
            {
                // Any failure, for example in getting the view interface, disables the command
                // rather than raising an error during the can-execute query.
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Walidacja poprawności wybranych do nadania znaczników kont.
        /// </summary>
        private bool ValidateRowsForMarkersOperation(IList<AccountsMarkersTreeRow> treeRows, bool throwException = true)
        {
            //Takie zabezpieczenie w przypadku kont wybranych z różnych lat obrachunkowych jest potrzebne o tyle, że nadawanie znaczników kont
            // jest wykonywane po LAT OBRACHUNKOWYM. Widok CardIndex umożliwia wielokrotne odświeżanie danych po latach obrachunkowych, więc użytkownik
            //może wybrać w odmienne konta, w tym samym oknie AccountsMarkers.
            int yearId = treeRows[0].YearId;
            // Every row is compared against the first row's year. For example, YearIds 5, 5 and 6
            // fail the check. With throwException true (the default) the result is an
            // ArgumentException carrying the message; with false the method returns false.
            if (treeRows.Any(d => d.YearId != yearId))
            {
                if (throwException)
                    throw new ArgumentException("Wybrano konta z różnych lat obrachunkowych");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wykonanie polecenia wyświetlenia notatki do konta.
        /// </summary>
        private void ShowAccountsMarkersNotesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Without a focused row there is no account to take a note; an exception here or in
            // the dialog is shown as an error message.
            try
            {
                var view = GetInterface<ITreeListView>(e.Parameter);
                var row = view.GetFocusedNodeData<AccountsMarkersTreeRow>();
                if (row == null)
                    return;

                // The dialog result is used as a tuple. Item1 means confirmed, Item2 is the note
                // text and Item3 is the important-note flag, and these are passed on as the note
                // and isImportantNote.
                var noteResult = _container.Resolve<IAccountsMarkersViewUIService>()
                    .ShowAccountMarkerNoteDialog(row.YearId, row.Account, row.AccountId, "Konto: " + row.Account + " " + row.AccountShortcut);

                // A cancelled dialog leaves the row and the grid unchanged.
                if (!noteResult.Item1)
                    return;

                RefreshFocusedRow(view, noteResult.Item2, noteResult.Item3);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Aktualizuje notatkę w bieżącym wierszu i odświeża zaznaczone węzły.
        /// </summary>
        private void RefreshFocusedRow(ITreeListView treeListView, string note, bool isImportantNote)
        {
            // The focused row is read again here rather than passed in, so whichever row has focus
            // at call time is the one updated. The row object is changed in place.
            var row = treeListView.GetFocusedNodeData<AccountsMarkersTreeRow>();
            row.IsImportantNote = isImportantNote;
            row.Note = note;
            // The refresh makes the grid redraw the note values that were just written into the
            // row object.
            treeListView.RefreshSelectedNodes();
        }

        /// <summary>
        /// Wykonanie polecenia nadania znaczników JPK na wybranych kontach.
        /// </summary>
        private void ChooseAccountJpkMarkersExecuted(ExecutedRoutedEventArgs e, JpkMarkersType jpkMarkersType, bool isKrMarkersOverrideSelected = false)
        {
            ITreeListView treeListView = null;
            try
            {
                var viewDataProvider = GetInterface<IViewDataProvider>(e.Parameter);
                // The unit type is read from the view data under the _UnitType key and is passed
                // on only through AccountsArgs.
                string unitType = viewDataProvider.GetData<string>(_UnitType);
                treeListView = GetInterface<ITreeListView>(e.Parameter);
                // The tree nodes themselves are needed only for the KR ancestor check. The row
                // data of the same selection is used for everything else.
                var selectedNodes = treeListView.GetSelectedNodes().ToList();
                var treeRows = treeListView.GetSelectedNodesData<AccountsMarkersTreeRow>();
                var firstRow = treeRows.FirstOrDefault();

                // Because throwException is left at true, a year mismatch throws to the catch
                // below and is shown as an error, so the return branch is not reached from this
                // call.
                if (!ValidateRowsForMarkersOperation(treeRows))
                    return;

                // This applies only to PD. For example, selecting one more account than
                // MaxAccountsForAssignPDMarkersOperation throws, and the count is reported to the
                // user.
                if (jpkMarkersType == JpkMarkersType.PD && treeRows.Count > MaxAccountsForAssignPDMarkersOperation)
                    throw new ArgumentException($"Przekroczono limit zaznaczonych kont dla nadania znaczników PD. Limit dla zbiorczego nadania znaczników PD wynosi {MaxAccountsForAssignPDMarkersOperation}.");

                // For KR, every selected row's HasDictionaryAncestor is recomputed on each run.
                // Rows whose node has no dictionary ancestor are set back to false.
                if (jpkMarkersType == JpkMarkersType.KR)
                {
                    var nodesWithDictionaryAncestors = GetNodesWithDictionaryAncestors(selectedNodes);
                    SetHasDictionaryAncestorProperty(selectedNodes, nodesWithDictionaryAncestors);
                }

                // Each row is mapped through AutoMapper to the availability arguments that the
                // services check before the dialog opens.
                var availabilityArgs = treeRows.Select(r => _mapper.Map<AccountMarkersAvailabilityArgs>(r)).ToList();
                var accountsMarkersExtService = _container.Resolve<IAccountsMarkersExtService>();
                // The extended KR path needs both the caller's request and the service setting.
                // The setting is checked for the current year from _dateProvider, not for the
                // selected rows' year.
                bool isKRMarkersOverrideEnabled = isKrMarkersOverrideSelected
                    && accountsMarkersExtService.IsJpkKRMarkersOverridingEnabled(_dateProvider.GetCurrentYearId());

                var accountsMarkersExtViewUIService = _container.Resolve<IAccountsMarkersExtViewUIService>();
                var accountsMarkersViewUIService = _container.Resolve<IAccountsMarkersViewUIService>();

                // Whichever service is chosen shows its own messages. A false result stops the
                // operation without opening the dialog.
                bool canAssign = isKRMarkersOverrideEnabled
                    ? accountsMarkersExtViewUIService.CheckCanAssignMarkersToAccountsAndShowMessages(availabilityArgs)
                    : accountsMarkersViewUIService.CheckCanAssignMarkersToAccountsAndShowMessages(availabilityArgs, jpkMarkersType);

                if (!canAssign)
                    return;

                // The subtype, the descriptions and the account type come from the first row, with
                // subtype 0 when there is none. Each marker is taken from the first row where it
                // is non-null, and every account number and row is passed along.
                var accountsArgs = new AccountsArgs(
                    firstRow?.AccountSubtype ?? 0,
                    unitType,
                    firstRow?.Position1DescriptionExt,
                    firstRow?.Position2DescriptionExt,
                    treeRows.Select(d => d.Account).ToList(),
                    firstRow?.AccountType,
                    treeRows.FirstOrDefault(r => r.JpkMarkerKR1 != null)?.JpkMarkerKR1,
                    treeRows.FirstOrDefault(r => r.JpkMarkerKR2 != null)?.JpkMarkerKR2,
                    treeRows.FirstOrDefault(r => r.JpkMarkerPD != null)?.JpkMarkerPD,
                    treeRows.ToList());

                // The boolean tells the dialog whether PD markers are being assigned. In the
                // result, Item1 is confirmation and Item2 to Item4 are the chosen markers, used
                // for the save.
                var result = isKRMarkersOverrideEnabled
                    ? accountsMarkersExtViewUIService.ShowAccountJpkMarkersDialog(jpkMarkersType == JpkMarkersType.PD, accountsArgs)
                    : accountsMarkersViewUIService.ShowAccountJpkMarkersDialog(jpkMarkersType == JpkMarkersType.PD, accountsArgs);

                if (!result.Item1)
                    return;

                // The save runs off the UI thread, so this method returns before the save
                // completes. _isLoading stays true throughout, and through
                // IsAccountsMarkersLoadingCollection that keeps the choose command disabled.
                Task.Run(() =>
                {
                    _isLoading = true;
                    _appBusyUIService.ShowAppBusy("Trwa zapis danych...");

                    int balanceArrangementId = viewDataProvider.GetData<int>(_BalanceArrangementId);
                    int profitAndLossArrangementId = viewDataProvider.GetData<int>(_ProfitAndLossArrangementId);
                    var markers = (result.Item2, result.Item3, result.Item4);

                    // Both services return the updated rows as five-part tuples. Only the standard
                    // path also takes the balance and profit-and-loss arrangement ids.
                    List<(int, string, string, string, string)> updatedData = isKRMarkersOverrideEnabled
                        ? accountsMarkersExtViewUIService.AssignMarkersExtToAccounts(treeRows, markers)
                        : accountsMarkersViewUIService.AssignMarkersToAccounts(treeRows, balanceArrangementId, profitAndLossArrangementId, markers, false);

                    // The tree is touched only through the dispatcher. Invoke blocks the task
                    // until the nodes have been updated and unchecked, and only after that are the
                    // flag and the busy indicator reset.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        treeListView.UpdateAndRefreshNodes((updatedData, jpkMarkersType), null, isKRMarkersOverrideEnabled);
                        treeListView.UncheckAndUnselectAllNodes();
                    });

                    _isLoading = false;
                    _appBusyUIService.HideAppBusy();
                }).ContinueWith(t =>
                {
                    // Only a faulted task needs handling, because on success the task body has
                    // already reset the state. GetBaseException unwraps the AggregateException so
                    // the original message is shown, and it is shown on the UI thread.
                    if (t.IsFaulted)
                    {
                        _isLoading = false;
                        _appBusyUIService.HideAppBusy();
                        Application.Current.Dispatcher.Invoke(() =>
                            showMessage.ShowError(t.Exception?.GetBaseException().GetMessage(500)));
                    }
                });
            }
            catch (Exception ex)
            {
                // This catch handles failures that happen before the task starts. Resetting the
                // flag and the busy indicator is harmless here even if they were never set.
                _isLoading = false;
                _appBusyUIService.HideAppBusy();
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Sprawdza, czy którykolwiek z przodków węzła jest słownikiem.
        /// </summary>
        private bool HasDictionaryAncestor(TreeListNode node)
        {
            // Walks every ancestor up to the root, not just the direct parent. Only parents whose
            // content is a tree row with IsDictionary equal to AccountType.Dictionary count.
            for (var parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (parent.Content is AccountsMarkersTreeRow row && row.IsDictionary == AccountType.Dictionary)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Zwraca identyfikatory kont, których węzły mają przodka będącego słownikiem.
        /// </summary>
        private List<int> GetNodesWithDictionaryAncestors(IEnumerable<TreeListNode> nodes)
        {
            // Ids are collected rather than nodes. A node whose content is not an
            // AccountsMarkersTreeRow is skipped even when it has a dictionary ancestor.
            var accountIds = new List<int>();

            foreach (var node in nodes)
            {
                if (HasDictionaryAncestor(node) && node.Content is AccountsMarkersTreeRow row)
                    accountIds.Add(row.AccountId);
            }

            return accountIds;
        }

        /// <summary>
        /// Ustawia we wierszach znacznik posiadania przodka będącego słownikiem.
        /// </summary>
        private void SetHasDictionaryAncestorProperty(List<TreeListNode> treeListNodes, List<int> nodesWithDictionaryAncestors)
        {
            foreach (var node in treeListNodes)
            {
                // Matching is done by AccountId, so a row without a dictionary ancestor is still
                // flagged when another selected row with the same AccountId has one.
                if (node.Content is AccountsMarkersTreeRow row)
                    row.HasDictionaryAncestor = nodesWithDictionaryAncestors.Contains(row.AccountId);
            }
        }

        /// <summary>
        /// Wykonanie polecenia nadania znaczników KR na wybranych kontach.
        /// </summary>
        private void ChooseAccountJpkKRMarkersExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The KR command always passes false, so from here the extended override path is never
            // used. Focus is restored right after the call returns, which can be before the
            // background save has finished.
            ChooseAccountJpkMarkersExecuted(e, JpkMarkersType.KR, false);

            if (sender is IKeyboardFocusable focusable)
                focusable.SetKeyboardFocus();
        }
    }
}
