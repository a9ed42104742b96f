/*
 * Command handlers for the accounts-markers tree and the RPD view: they decide when commands are
 * enabled and carry out copying, overriding, clearing, exporting, printing and expanding of JPK KR
 * and PD markers. CanExecute handlers resolve the tree or grid control from the command parameter
 * with GetInterface and check the selection, the visible row count and whether the collection is
 * still loading. Executed handlers map or collect the selected rows, read the balance and
 * profit-and-loss arrangement ids from the view data provider, call a marker service, then push
 * the returned definitions back into the tree and clear the selection. The RPD toolbar commands
 * are registered as plugins and routed through shellNavigator to handlers that cast the sender to
 * AccountsMarkersRPDView. Most handlers catch exceptions and show them through showMessage.
 */
using AutoMapper;
using DevExpress.Xpf.Grid;
using Microsoft.Extensions.Logging;
using Prism.Events;
using Prism.Modularity;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.Common.Module;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Common.Tools;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Helpers;
using Sage.PL.FK.Api.ViewLayer.Interfaces;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Views;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Users.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Unity;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {

        /// <summary>
        /// Enabled only while a node is selected and the markers collection is not loading; any
        /// exception from resolving the control or reading its state disables the command instead
        /// of escaping.
        /// </summary>
        private void CanExecuteOverrideKRMarkers(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var ctrl = GetInterface<ITreeListView>(e.Parameter);
                e.CanExecute = ctrl.IsAnyNodeSelected && !IsAccountsMarkersLoadingCollection(e);
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        private void OverrideKRMarkers(object sender, ExecutedRoutedEventArgs e)
        {
            // The selection is materialized once because the ancestor search, the flag setting and
            // the validation below each walk it.
            List<TreeListNode> selectedNodes = GetInterface<ITreeListView>(e.Parameter)
                .GetSelectedNodes()
                .ToList();


            // Ancestor flags must be set before the validation below, because that check reads
            // HasDictionaryAncestor on each row.
            List<int> ancestorNodeIndexes = GetNodesWithDictionaryAncestors(selectedNodes);
            SetHasDictionaryAncestorProperty(selectedNodes, ancestorNodeIndexes);

            // Every selected tree row must be on the last level and be either a dictionary element
            // or lie under one; All returns true for an empty sequence, so a selection with no
            // AccountsMarkersTreeRow content passes.
            bool isValid = selectedNodes
                .GetNodesContentOfType<AccountsMarkersTreeRow>()
                .All(x => x.LastLevel && (x.IsDictionaryElement || x.HasDictionaryAncestor));

            if (isValid)
            {
                // Reuses the shared marker-choice handler with the KR1KR2 marker type, then hands
                // keyboard focus back to the sender view when it supports it.
                ChooseAccountJpkMarkersExecuted(e, JpkMarkersType.KR1KR2, true);
                var focusableView = sender as IKeyboardFocusable;

                if (focusableView != null)
                {
                    focusableView?.SetKeyboardFocus();
                }

            }
            else
            {
                _showMessage.ShowMessage("Polecenie [Nadpisz znaczniki KR w słownikach] jest dostępne tylko dla kont na ostatnim poziomie analityki zawierających elementy słownika lub kartoteki");
            }
            
            
        }

        /// <summary>
        /// Resolves the extension service on each call and asks it for the current year id; any
        /// failure is logged and hides the command by returning false.
        /// </summary>
        private bool IsOverrideKrMarkerVisible()
        {
            try
            {
                return _container.Resolve<IAccountsMarkersExtService>().IsJpkKRMarkersOverridingEnabled(_dateProvider.GetCurrentYearId());
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"IsOverrideKrMarkerVisible - błąd podczas pobierania ustawień JPK_KR_PD: {ex.GetMessage()}");
                return false;
            }
        }

        /// <summary>
        /// Five toolbar plugins are registered for AccountsMarkersRPDRow (calculate with Alt+O,
        /// print, Excel export, a vertical separator and the markers view), but only four commands
        /// are bound to handlers in shellNavigator, because the separator has none.
        /// </summary>
        private void RegisterAccountsMarkersRpdUICommands()
        {
            _container.RegisterCommandPluginWithTooltip<AccountsMarkersRPDRow>("_Oblicz", "CalculatorIcon",
                AccountsMarkersRPDUICommands.CalculateRpd, () => true, () => false, "Alt+O",
                new KeyGesture(Key.O, ModifierKeys.Alt));

            _container.RegisterCommandPlugin<AccountsMarkersRPDRow>("Wydruk ", "PrintAsPdfIcon2",
                AccountsMarkersRPDUICommands.PrintRpd, () => true, () => false);

            _container.RegisterCommandPlugin<AccountsMarkersRPDRow>("Eksport do Excela", "ExcelIcon",
                AccountsMarkersRPDUICommands.ExportToExcelRpd, () => true, () => false);

            _container.RegisterCommandPlugin<AccountsMarkersRPDRow>("", "SeparatorIcon",
               AccountsMarkersRPDUICommands.SeparatorVertical, () => true, () => false);

            _container.RegisterCommandPlugin<AccountsMarkersRPDRow>(MarkersIconTitle, "AccountsMarkersIcon",
                AccountsMarkersRPDUICommands.AccountsMarkersRpd, () => true, () => false);

            shellNavigator.RegisterCommand(AccountsMarkersRPDUICommands.CalculateRpd, CalculateRpdExecuted, CanExecuteCalculateRpd);
            shellNavigator.RegisterCommand(AccountsMarkersRPDUICommands.PrintRpd, PrintPDFRpdExecuted, CanExecutePrintRpd);
            shellNavigator.RegisterCommand(AccountsMarkersRPDUICommands.ExportToExcelRpd, ExportRpdToExcelExecuted, CanExecuteExportRpdToExcel);
            shellNavigator.RegisterCommand(AccountsMarkersRPDUICommands.AccountsMarkersRpd, AccountsMarkersRpdExecuted, CanExecuteAccountsMarkersRpd);
        }


        /// <summary>
        /// Enabled only when the RPD view model is in edit mode; if the sender is not the RPD view,
        /// CanExecute is left untouched, and if its DataContext is not the view model, the null
        /// dereference is caught and disables the command.
        /// </summary>
        private void CanExecuteCalculateRpd(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                AccountsMarkersRPDView moduleView = sender as AccountsMarkersRPDView;
                if (moduleView != null)
                {
                    AccountsMarkersRPDViewModel vm = moduleView.DataContext as AccountsMarkersRPDViewModel;
                    e.CanExecute = vm.EditMode;
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Calculation runs through the view model, which shows the parameters window and computes
        /// the amounts; focus then returns to the view whether or not a view model was found.
        /// </summary>
        private void CalculateRpdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                AccountsMarkersRPDView moduleView = sender as AccountsMarkersRPDView;
                if (moduleView != null)
                {
                    //Show parameters window
                    AccountsMarkersRPDViewModel vm = moduleView.DataContext as AccountsMarkersRPDViewModel;

                    if (vm != null)
                    {
                        vm.ShowParametersAndCalculateAmounts();
                    }

                    var focusableView = sender as IKeyboardFocusable;

                    if (focusableView != null)
                    {
                        focusableView?.SetKeyboardFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(), null);
            }
        }

        /// <summary>
        /// Excel export, printing and the markers command on the RPD view are always enabled; the
        /// Executed handlers ignore senders that are not the RPD view.
        /// </summary>
        private void CanExecuteExportRpdToExcel(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ExportRpdToExcelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                AccountsMarkersRPDView moduleView = sender as AccountsMarkersRPDView;
                if (moduleView != null)
                {
                    moduleView.ExportToExcel();
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message, null);
            }
        }

        private void CanExecutePrintRpd(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void PrintPDFRpdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                AccountsMarkersRPDView moduleView = sender as AccountsMarkersRPDView;
                if (moduleView != null)
                {
                    moduleView.ExportToPDF();
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message, null);
            }
        }

        private void CanExecuteAccountsMarkersRpd(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Opens the accounts-markers card index view; failures are reported with GetMessage rather
        /// than the raw exception message.
        /// </summary>
        private void AccountsMarkersRpdExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                ShowAccountsMarkersCardIndexViewExecuted();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(), null);
            }
        }

        /// <summary>
        /// Disabled when nothing is selected or data is loading; otherwise the UI service validates
        /// the selected rows.
        /// </summary>
        private void CanExecuteCopyKRMarkersToAnalyticalAccounts(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var ctrl = GetInterface<ITreeListView>(e.Parameter);

                if (!ctrl.IsAnyNodeSelected || IsAccountsMarkersLoadingCollection(e))
                {
                    e.CanExecute = false;
                    return;
                }

                var selectedRows = ctrl.GetSelectedNodesData<AccountsMarkersTreeRow>();
                ValidationResult result = _container.Resolve<IAccountsMarkersViewUIService>().CanCopyKRMarkersToAccountsInBranches(selectedRows);
                // A null result or a null Errors collection gives null, which is not equal to
                // false, so the command is enabled only when the errors collection exists and is
                // empty.
                e.CanExecute = result?.Errors?.Any() == false;
                
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// The order matters: rows are mapped and validated before any question is asked, so an
        /// exception from validation goes straight to the catch and no confirmation appears.
        /// </summary>
        private void CopyKRMarkersToAnalyticalAccountsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var ctrl = GetInterface<ITreeListView>(e.Parameter);
                var selectedRows = ctrl.GetSelectedNodesData<AccountsMarkersTreeRow>();
                List<AccountMarkersOperationArgs> treeRowArgs = selectedRows.Select(r => _mapper.Map<AccountMarkersOperationArgs>(r)).ToList();
                _accountsMarkersService.ValidateCanCopyKRMarkersToAccountsInBranches(treeRowArgs);

                StringBuilder sb = new StringBuilder();

                // A single selected row skips the confirmation; several rows need an explicit Yes
                // before anything is copied.
                if (selectedRows.Count > 1)
                {
                    // The noun agrees with the count, e.g. 3 or 22 gives "konta", while 5 or 12
                    // gives "kont".
                    sb.AppendLine($"Zaznaczono {selectedRows.Count} {(IsFewPluralForm(selectedRows.Count) ? "konta" : "kont")}.");
                    sb.AppendLine("Czy wszystkie konta objąć kopiowaniem znaczników?");

                    // Adds a note when at least one selected row has both KR1 and KR2 null or
                    // empty.
                    if (selectedRows.Any(d => string.IsNullOrEmpty(d.JpkMarkerKR1) && string.IsNullOrEmpty(d.JpkMarkerKR2)))
                    {
                        sb.AppendLine($"Konta bez znacznika zostaną pominięte.");
                    }

                    // Any answer other than Yes returns before telemetry is sent and before the
                    // copy runs.
                    if (MessageResult.Yes != showMessage.ShowQuestion(sb.ToString(), _applicationInfo.ProductNameWithLine))
                    {
                        return;
                    }

                    TelemetryTrackPageView(50, "Skopiuj znaczniki KR z zaznaczonego konta do ostatniego poziomu analityki", "treeRowsCnt", "więcej niż jedno konto");
                }
                else 
                {
                    TelemetryTrackPageView(50, "Skopiuj znaczniki KR z zaznaczonego konta do ostatniego poziomu analityki", "treeRowsCnt", "jedno konto");
                }

                var provider = GetInterface<IViewDataProvider>(e.Parameter);
                // Both arrangement ids come from the view data under their keys and are passed to
                // the copy so the service can work against the arrangements shown in the view.
                int balanceArrangementId = provider.GetData<int>(_BalanceArrangementId);
                int revenueAndExpensesArrangementId = provider.GetData<int>(_ProfitAndLossArrangementId);

                List<(int accountId, string positionId, string jpkMarkerKR1, string jpkMarkerKR2, string jpkMarkerPD)> accountMarkersKrPdCommonDefs =
                            _accountsMarkersService.CopyKRMarkersToAccountsInBranches(treeRowArgs, balanceArrangementId, revenueAndExpensesArrangementId);

                showMessage.ShowMessage($"Znaczniki zostały skopiowane dla zaznaczonych kont.", _applicationInfo.ProductNameWithLine);
                // The tree is updated in place from the definitions the service returned, tagged
                // as KR1KR2, instead of being reloaded; the selection is cleared afterwards.
                ctrl.UpdateAndRefreshNodes((accountMarkersKrPdCommonDefs, JpkMarkersType.KR1KR2));
                ctrl.UncheckAndUnselectAllNodes();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(), null);
            }
        }

        private void PrintAccountsMarkersExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var ctrl = GetInterface<IGridDataOperations>(e.Parameter);
                ctrl.Print();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message, null);
            }
        }

        /// <summary>
        /// Tells whether a count takes the Polish "few" plural form: the last digit must be 2 to 4
        /// and the last two digits must not be 12 to 14. For example, 3 and 22 give true, while 13,
        /// 112 and 5 give false.
        /// </summary>
        private bool IsFewPluralForm(int count)
        {
            return (count % 10) > 1 && (count % 10) < 5 && ((count % 100) < 12 || (count % 100) > 14);
        }

        /// <summary>
        /// Deleting KR markers requires a selection, at least one visible row and no loading in
        /// progress.
        /// </summary>
        private void CanExecuteDeleteKRFromSelectedAccounts(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsAnyRowSelectedAndNotLoading(e);
        }

        /// <summary>
        /// Dictionary-ancestor flags are set on the whole selection first, so the validator can
        /// judge rows below dictionary elements; the validator also shows its own messages when it
        /// refuses.
        /// </summary>
        private void DeleteKRFromSelectedAccountsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ITreeListView ctrl = GetInterface<ITreeListView>(e.Parameter);
            List<TreeListNode> allSelectedNodes = ctrl.GetSelectedNodes().ToList();
            var validator = _container.Resolve<IAccountsMarkersViewUIService>();
            List<int> dictionaryAncestors = GetNodesWithDictionaryAncestors(allSelectedNodes);
            SetHasDictionaryAncestorProperty(allSelectedNodes, dictionaryAncestors);

            if (validator.CheckCanDeleteKRMarkersAndShowMessages(allSelectedNodes))
            {
                if (MessageResult.Yes == showMessage.ShowQuestion("Czy chcesz usunąć znaczniki KR dla zaznaczonych kont? Jeśli zaznaczono konta, dla których analityką jest słownik/kartoteka, znaczniki dla tych kont zostaną usunięte automatycznie.", _applicationInfo.ProductNameWithLine))
                {
                    IEnumerable<AccountsMarkersTreeRow> treeRows = allSelectedNodes.GetNodesContentOfType<AccountsMarkersTreeRow>();
                    var provider = GetInterface<IViewDataProvider>(e.Parameter);
                    int balanceArrangementId = provider.GetData<int>(_BalanceArrangementId);
                    int revenueAndExpensesArrangementId = provider.GetData<int>(_ProfitAndLossArrangementId);
                    // KR1 and KR2 are passed as empty strings and PD as null, the reverse of the
                    // PD deletion below, which passes null for both KR values and an empty string
                    // for PD; recursiveOperation is set in both.
                    List<(int accountId, string positionId, string jpkMarkerKR1, string jpkMarkerKR2, string jpkMarkerPD)> accountMarkersKrPdCommonDefs =
                            validator.AssignMarkersToAccounts(treeRows, balanceArrangementId, revenueAndExpensesArrangementId, markers: (string.Empty, string.Empty, null), recursiveOperation: true);
                    // As with copying, the returned definitions update the affected nodes and the
                    // selection is then cleared.
                    ctrl.UpdateAndRefreshNodes((accountMarkersKrPdCommonDefs, JpkMarkersType.KR1KR2));
                    ctrl.UncheckAndUnselectAllNodes();
                    TelemetryTrackPageView(10, "Usuń znaczniki KR z zaznaczonych kont");
                }
            }
        }

        private void CanExecuteDeletePDFromSelectedAccounts(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsAnyRowSelectedAndNotLoading(e);
        }

        /// <summary>
        /// Unlike KR deletion, the question comes first, and no dictionary-ancestor validation runs
        /// before the markers are cleared.
        /// </summary>
        private void DeletePDFromSelectedAccountsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageResult.Yes == showMessage.ShowQuestion("Czy chcesz usunąć znacznik PD dla zaznaczonych kont?", _applicationInfo.ProductNameWithLine))
            {
                ITreeListView ctrl = GetInterface<ITreeListView>(e.Parameter);
                List<TreeListNode> selectedNodes = ctrl.GetSelectedNodes().ToList();
                IEnumerable<AccountsMarkersTreeRow> treeRows = selectedNodes.GetNodesContentOfType<AccountsMarkersTreeRow>();
                var validator = _container.Resolve<IAccountsMarkersViewUIService>();
                var provider = GetInterface<IViewDataProvider>(e.Parameter);
                int balanceArrangementId = provider.GetData<int>(_BalanceArrangementId);
                int revenueAndExpensesArrangementId = provider.GetData<int>(_ProfitAndLossArrangementId);
                List<(int accountId, string positionId, string jpkMarkerKR1, string jpkMarkerKR2, string jpkMarkerPD)> accountMarkersKrPdCommonDefs =
                    validator.AssignMarkersToAccounts(treeRows, balanceArrangementId, revenueAndExpensesArrangementId, markers: (null, null, string.Empty), recursiveOperation: true);
                ctrl.UpdateAndRefreshNodes((accountMarkersKrPdCommonDefs, JpkMarkersType.PD));
                ctrl.UncheckAndUnselectAllNodes();
                TelemetryTrackPageView(10, "Usuń znaczniki PD z zaznaczonych kont");
            }
        }

        private void CanExecuteExportAccountsMarkersToExcel(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsAnyRowAvailableAndNotLoading(e);
        }

        /// <summary>
        /// True only when the tree shows at least one row and the collection is not loading; any
        /// exception yields false.
        /// </summary>
        private bool IsAnyRowAvailableAndNotLoading(CanExecuteRoutedEventArgs e)
        {
            try
            {
                return GetInterface<ITreeListView>(e.Parameter).VisibleRowCount > 0 && !IsAccountsMarkersLoadingCollection(e);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the selection check on top of IsAnyRowAvailableAndNotLoading, so the loading state
        /// is checked through that call.
        /// </summary>
        private bool IsAnyRowSelectedAndNotLoading(CanExecuteRoutedEventArgs e)
        {
            try
            {
                return GetInterface<ITreeListView>(e.Parameter).IsAnyNodeSelected && IsAnyRowAvailableAndNotLoading(e);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Exports the grid behind the command parameter to PDF; errors are shown with the plain
        /// exception message.
        /// </summary>
        private void PrintPDFExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetInterface<IGridDataOperations>(e.Parameter).ExportToPDF();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message, null);
            }
        }

        private void ExportAccountsMarkersToExcelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                GetInterface<IGridDataOperations>(e.Parameter).ExportToExcel();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message, null);
            }
        }

        private void CanExecutePrintAccountsMarkers(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsAnyRowAvailableAndNotLoading(e);
        }

        private void CanExecuteAccountsMarkersRefresh(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = IsAnyRowAvailableAndNotLoading(e);
        }

        private void AccountsMarkersRefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var ctrl = GetInterface<IGridDataOperations>(e.Parameter);
                ctrl.RefreshData();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(), null);
            }
        }

        /// <summary>
        /// Only the loading state matters here; selection and row count are not checked.
        /// </summary>
        private void CanExecuteAccountsMarkers(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsAccountsMarkersLoadingCollection(e);
        }

        /// <summary>
        /// While a group action is pending the command is disabled and the event is marked handled
        /// so routing stops; otherwise expanding is disabled when the view shows only assigned
        /// positions.
        /// </summary>
        private void CanExecuteExpandOperation(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var ctrl = GetInterface<ITreeListView>(e.Parameter);
                var isGrouping = ctrl.IsPendingGroupAction();
                if (isGrouping)
                {
                    e.CanExecute = false;
                    e.Handled = true;
                    return;
                }

                bool showOnlyAssignedPositions = GetInterface<IViewDataProvider>(e.Parameter).GetData<bool>(_ShowOnlyAssignedPositions);
                e.CanExecute = !showOnlyAssignedPositions;
            }
            catch
            {
                e.CanExecute = false;
            }

        }

        /// <summary>
        /// When nothing is selected, all visible nodes are checked and selected for the expansion
        /// and cleared again afterwards, so the selection state the user sees is unchanged; an
        /// existing selection is kept and used as is.
        /// </summary>
        private void AccountsMarkersExpandAllExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var ctrl = GetInterface<ITreeListView>(e.Parameter);
                var data = GetInterface<IGridDataOperations>(e.Parameter);

                bool isAnyNodeSelected = ctrl.IsAnyNodeSelected;
                if (!isAnyNodeSelected)
                {
                    ctrl.CheckAndSelectAllVisibleNodes();
                }


                // The "WithoutContractors" argument is passed to the grid's expansion as it
                // stands.
                data.ExpandVisibleNodes("WithoutContractors");


                if (!isAnyNodeSelected)
                {
                    ctrl.UncheckAndUnselectAllNodes();
                }
                TelemetryTrackPageView(20, "Rozwiń do końca (bez Kontrahentów)");
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(), null);
            }
        }
    }
}
