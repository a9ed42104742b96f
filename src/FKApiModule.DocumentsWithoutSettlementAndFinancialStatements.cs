/*
 * Hooks card-index commands of the accounting module into the container and the shell navigator,
 * and handles them when they run. Selected KSeF invoice rows are unwrapped from the grid and
 * passed to a template-assignment service. The documents-without-settlement report registers its
 * data source, repository, toolbar plugins and routed-command handlers, and adds a navigation
 * entry that opens its view. The open, parameter and export handlers of that report find the view
 * either through the command parameter or by walking up from the sending control. The
 * financial-statements part registers its services, one shared parameters service and one shared
 * list view, which the refresh handler resolves to reach the open list's view model.
 */
#region Using section

using Prism.Commands;
using Prism.Modularity;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Common.Application;
using Sage.PL.Common.Application.ViewModels.CardIndex;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Common.Tools;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Items;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.Navigation.Interfaces;
using Lorvomex.Business.Cloud.ViewLayer.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Controls;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;


#endregion

namespace Sage.PL.FK.Api.Module
{
    /// <summary>
    /// Moduł obsługujący rejestr
    /// </summary>
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Metoda przypisująca wzorzec księgowania do wybranych faktur KSeF
        /// </summary>
        /// <param name="sender">Obiekt wywołujący zdarzenie</param>
        /// <param name="e">Dane zdarzenia, w tym zawartość zaznaczenia w karcotece z wybranymi fakturami</param>
        private void AssignBookingTemplateExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a CardIndexCommandParam carries the grid interface; any other parameter ends
            // the handler quietly with e.Handled left false.
            CardIndexCommandParam commandParam = e.Parameter as CardIndexCommandParam;
            if (commandParam == null)
                return;

            Sage.PL.App.Interfaces.Lists.ICardIndexGrid grid = commandParam.GetInterface<Sage.PL.App.Interfaces.Lists.ICardIndexGrid>();
            try
            {
                // A missing grid is turned into an exception so that the catch below reports it
                // through the same error message as any other failure.
                if (grid == null)
                    throw new ArgumentException("Brak interfejsu ICardIndexGrid");

                List<KSeFCardIndexDTO> rows = new List<KSeFCardIndexDTO>();

                // The list is filled inside the callback, and the template is saved there too, so
                // both steps work on the same selection snapshot.
                grid.UseSelectedRows((i, selectedRows) =>
                {
                    foreach (object row in selectedRows)
                    {
                        // Rows may reach the callback wrapped in the grid's async proxy; GetRowDTO
                        // unwraps them first, so the cast works in async mode as well.
                        KSeFCardIndexDTO rec = GetRowDTO<KSeFCardIndexDTO>(row);
                        rows.Add(rec);
                    }

                    // Przypisanie wybranego szablonu do zaznaczonych faktur 
                    KSeFInvoiceBookingTemplateAssignmentUIService ksefInvoiceBookingTemplateAssignmentUIService = _container.Resolve<KSeFInvoiceBookingTemplateAssignmentUIService>();
                    // The service is resolved for this call only, and it gets every collected row
                    // in one call rather than one call per invoice.
                    ksefInvoiceBookingTemplateAssignmentUIService?.SaveSelectedTemplateForInvoices(rows);

                    // Odświeżenie karkteki i czyszczenie zaznaczenia
                    grid.ClearSelection();
                    grid.Refresh();
                });
                // This is reached only when nothing above threw; after an error the event stays
                // unhandled and only the message box is shown.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // The parts are joined with ". ", so a failure with message M shows "Błąd
                // przypisania wzorca. M".
                _showMessage.ShowError(string.Join(". ", "Błąd przypisania wzorca", ex.Message), "Przypisano wzorzec");
            }
        }

        /// <summary>
        /// Metoda sprawdzająca, czy dane rows są niepuste
        /// </summary>
        /// <param name="e">Dane zdarzenia, w tym zawartość zaznaczenia w karcotece z wybranymi fakturami</param>
        private bool CheckSelectedRows(CanExecuteRoutedEventArgs e)
        {
            // A missing parameter or a missing grid interface both give null here, and the check
            // then reports false, which disables the command.
            Sage.PL.App.Interfaces.Lists.ICardIndexGrid grid = (e.Parameter as CardIndexCommandParam)?.GetInterface<Sage.PL.App.Interfaces.Lists.ICardIndexGrid>();
            if (grid == null)
                return false;

            // For example, one selected row gives 1 > 0 and the command is enabled; with no rows
            // selected it is disabled.
            return grid.SelectedRowsCount > 0;
        }

        /// <summary>
        /// Returns the row object as T after unwrapping the async proxy; a row of another type
        /// gives null.
        /// </summary>
        private T GetRowDTO<T>(object obj) where T : class
        {
            // The DevExpress async proxy exposes the real row through OriginalRow; any other
            // object is used as it is.
            object realRow = obj is DevExpress.Data.Async.Helpers.ReadonlyThreadSafeProxyForObjectFromAnotherThread proxy ?
                    proxy.OriginalRow :
                    obj;
            return realRow as T;
        }

        /// <summary>
        /// Metoda odpowiedzialna za zezwalanie na wykonanie komendy efektu księgowania
        /// przy wykorzystaniu algorytmu sztucznej intelignecji 
        /// </summary>
        private void CanExecutePostWithAI(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while at least one row is selected in the grid carried by the command
            // parameter.
            e.CanExecute = CheckSelectedRows(e);
        }

        /// <summary>
        /// Metoda odpowiedzialna za wykonanie komendy efektu księgowania
        /// przy wykorzystaniu algorytmu sztucznej intelignecji 
        /// </summary>
        private void PostWithAIExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            _showMessage.ShowError("Funkcjonalność nie jest jeszcze dostępna.", "Dekretuj z AI");
            e.Handled = true;
        }

        #region Documents Without Settlement

        /// <summary>
        /// Inicjalizuje Widok Dokumentów bez rozrachunków
        /// </summary>
        private void InitializeDocumentsWithoutSettlementCardIndexView()
        {
            // The queryable source supplies the report's rows to the card index for this DTO type,
            // and the repository behind it is registered next.
            _container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<DocumentsWithoutSettlementCardIndexDTO>,
                DocumentsWithoutSettlementCardIndexQueryableSource>();
            _container.RegisterType<IDocumentsWithoutSettlementCardIndexRepository, DocumentsWithoutSettlementCardIndexRepository>();

            // Each plugin links a label, an icon key, a routed command and an optional gesture to
            // the card index of this DTO; here Alt+E opens the parameters.
            _container.RegisterCommandPlugin<DocumentsWithoutSettlementCardIndexDTO>("Parametry", "ParametersIcon", DocumentsWithoutSettlementUICommands.OpenParameters,
                () => true,
                () => false,
                new KeyGesture(Key.E, ModifierKeys.Alt));

            // Double-clicking a row sends the same OpenDocument command that the Enter plugin
            // further down uses.
            _container.RegisterCommandPlugin<DocumentsWithoutSettlementCardIndexDTO>("Dokument", "ShowcaseDocumentIcon", DocumentsWithoutSettlementUICommands.OpenDocument,
                () => true,
                () => false,
                new MouseGesture(MouseAction.LeftDoubleClick));

            // F5 uses the card index's own grid refresh command, so this file registers no handler
            // for it.
            _container.RegisterCommandPlugin<DocumentsWithoutSettlementCardIndexDTO>("Odśwież", "RefreshIcon2", CardIndexGridControlCommands.Refresh,
                () => true,
                () => false,
                new KeyGesture(Key.F5));

            // Excel export has no gesture and runs only from its toolbar entry.
            _container.RegisterCommandPlugin<DocumentsWithoutSettlementCardIndexDTO>("Eksport do Excela", "ExcelIcon", DocumentsWithoutSettlementUICommands.ExportToExcel,
                () => true,
                () => false);

            _container.RegisterType<ICardIndexPlugin<DocumentsWithoutSettlementCardIndexDTO>, DocumentsWithoutSettlementCardIndexTopPluginViewModel>("DocumentsWithoutSettlementCardIndexTopPluginViewModel");

            // Each routed command is bound to an executed handler and a can-execute handler; the
            // plugins above and below only raise these commands.
            shellNavigator.RegisterCommand(
                DocumentsWithoutSettlementUICommands.OpenParameters,
                OpenParametersOnDocumentsWithoutSettlementExecuted,
                CanExecuteOpenParametersOnDocumentsWithoutSettlement);
            shellNavigator.RegisterCommand(
                DocumentsWithoutSettlementUICommands.OpenDocument,
                OpenDocumentOnDocumentsWithoutSettlementExecuted,
                CanExecuteOpenDocumentOnDocumentsWithoutSettlement);
            shellNavigator.RegisterCommand(
                DocumentsWithoutSettlementUICommands.ExportToExcel,
                ExportToExcelOnDocumentsWithoutSettlementExecuted,
                CanExecuteExportToExcelOnDocumentsWithoutSettlement);
            shellNavigator.RegisterCommand(
                DocumentsWithoutSettlementUICommands.CopyToClipboard,
                CopyToClipboardExecuted,
                CanExecuteCopyToClipboard);

            // This plugin and the clipboard one below swap the two flag delegates (false, true)
            // compared with the four registered above.
            _container.RegisterCommandPlugin<DocumentsWithoutSettlementCardIndexDTO>("Podgląd", "ShowcaseDocumentIcon", DocumentsWithoutSettlementUICommands.OpenDocument,
                () => false,
                () => true,
                new KeyGesture(Key.Enter, ModifierKeys.None, "Enter"));

            // Ctrl+C raises CopyToClipboard, whose handlers were bound to the shell navigator just
            // above.
            _container.RegisterCommandPlugin<DocumentsWithoutSettlementCardIndexDTO>("Kopiuj do schowka", "EDocumentIcon", DocumentsWithoutSettlementUICommands.CopyToClipboard,
                () => false,
                () => true,
                new KeyGesture(Key.C, ModifierKeys.Control));
        }

        /// <summary>
        /// Inicjalizuje Widok Dokumentów bez rozrachunków.
        /// W odrożnieniu od metody InitializeCardIndexView korzysta z
        /// niestandardowej metody subskrybowania wydarzeń.
        /// </summary>
        private void PostInitializeDocumentsWithoutSettlement()
        {
            // Adds the report under the "Raporty\Dokumenty\" path with Order 5; picking the entry
            // runs the DelegateCommand, which opens the card-index view.
            _internalNavigationService.RegisterNavigationItem(
                    new InternalNavigationItem(_DocumentsWithoutSettlementViewTitle, "Raporty\\Dokumenty\\", new DelegateCommand(ShowDocumentsWithoutSettlementCardIndexViewExecuted))
                    {
                        Order = 5,
                    });
        }

        /// <summary>
        /// Sprawdza, czy można otworzyć widok Parametrów dla Dokumentów bez rozrachunków
        /// </summary>
        private void CanExecuteOpenParametersOnDocumentsWithoutSettlement(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command stays disabled whenever IsLoadingCollection returns true for this event.
            e.CanExecute = !IsLoadingCollection(e);
        }

        /// <summary>
        /// Otwiera widok Parametrów dla Dokumentów bez rozrachunków
        /// </summary>
        private void OpenParametersOnDocumentsWithoutSettlementExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                CardIndexCommandParam commandParam = e.Parameter as CardIndexCommandParam;

                // Without a command parameter, the view is found by walking the parents
                // CardIndexControl → Grid → view, which works only when the control sits directly
                // in a Grid that is itself a direct child of the view.
                DocumentsWithoutSettlementCardIndexView view = commandParam == null ?
                    (((sender as CardIndexControl)?.Parent as Grid)?.Parent as DocumentsWithoutSettlementCardIndexView) :
                    commandParam.GetInterface<DocumentsWithoutSettlementCardIndexView>();

                // The report's parameters are kept in the view model under the key "Parameters";
                // if the view cannot be found, the failure ends in the catch below.
                DocumentsWithoutSettlementParameters param = view._viewModel?.GetOpenParam("Parameters") as DocumentsWithoutSettlementParameters;

                view.OpenParametersDocumentsWithoutSettlementView(param);
            }
            catch (Exception ex)
            {
                // The heading and the exception text from GetMessage are shown on separate lines.
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd podczas wyświetlania okna parametrów:", ex.GetMessage()));
            }
        }

        /// <summary>
        /// Sprawdza, czy można otworzyć dokument dla Dokumentów bez rozrachunków
        /// </summary>
        private void CanExecuteOpenDocumentOnDocumentsWithoutSettlement(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the same loading check as the parameters command.
            e.CanExecute = !IsLoadingCollection(e);
        }

        /// <summary>
        /// Otwiera dokument wskazany w kartotece Dokumentów bez rozrachunków
        /// </summary>
        private void OpenDocumentOnDocumentsWithoutSettlementExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The parameter is cast directly, so anything other than a CardIndexCommandParam
                // throws and lands in the catch; the current item is unwrapped from the async
                // proxy first.
                var row = GetDocumentsWithoutSettlementRow(((CardIndexCommandParam)e.Parameter).CurrentItem);
                // A null row, such as a current item of another type, opens nothing. The source
                // flag is mapped to a number: "B" gives 1, and any other value, null included,
                // gives 0.
                if (row != null)
                    _container.Resolve<IFkNavigator>().OpenDocument((int)row.YearId,
                        row.DocumentSource == "B" ? 1 : 0,
                        row.DocumentId,
                        row.IdForSettlement);
            }
            catch (Exception ex)
            {
                // Any error from the navigator is shown with this heading and the exception text.
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd eksportu danych do pliku Excel:", ex.GetMessage()));
            }
        }

        /// <summary>
        /// Wyświetla widok typu kareczkowy dla Dokumentów bez rozrachunków
        /// </summary>
        private void ShowDocumentsWithoutSettlementCardIndexViewExecuted()
        {
            try
            {
                // Records the window opening as a telemetry page view before the view is shown.
                TelemetryTrackPageView( MessageType.EventMessage, "Otwarcie okna: " + _DocumentsWithoutSettlementViewTitle,  @"Raporty\Dokumenty\Dokumenty bez rozrachunków", "");

                // The factory builds the view only if needed, and OpenNewIfExists = false asks the
                // navigator not to open a second copy under the same title.
                shellNavigator.ShowViewAsync<DocumentsWithoutSettlementCardIndexView>(() =>
                {
                    return _container.Resolve<DocumentsWithoutSettlementCardIndexView>();
                }, new FkOpenViewParams { OpenNewIfExists = false, Title = _DocumentsWithoutSettlementViewTitle });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Sprawdza, czy można wywołać eksport danych do pliku Excel dla kartoteki dokumentów bez rozrachunków 
        /// </summary>
        private void CanExecuteExportToExcelOnDocumentsWithoutSettlement(object sender, CanExecuteRoutedEventArgs e)
        {
            // Uses the same loading check as the other commands of this report.
            e.CanExecute = !IsLoadingCollection(e);
        }

        /// <summary>
        /// Wywołuje eksport danych do pliku Excel dla kartoteki dokumentów bez rozrachunków 
        /// </summary>
        private void ExportToExcelOnDocumentsWithoutSettlementExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Export is impossible without the grid's IExport interface, so a missing one is
                // reported at once through the catch.
                IExport export = (e.Parameter as CardIndexCommandParam)?.GetInterface<IExport>();

                if (export == null)
                    throw new InvalidCastException("Brak interfejsu IExport");

                CardIndexCommandParam commandParam = e.Parameter as CardIndexCommandParam;
                // The view is found the same way as in
                // OpenParametersOnDocumentsWithoutSettlementExecuted, because its parameters
                // supply the file name.
                DocumentsWithoutSettlementCardIndexView view = commandParam == null ?
                    (((sender as CardIndexControl)?.Parent as Grid)?.Parent as DocumentsWithoutSettlementCardIndexView) :
                    commandParam.GetInterface<DocumentsWithoutSettlementCardIndexView>();

                DocumentsWithoutSettlementParameters param = view._viewModel?.GetOpenParam("Parameters") as DocumentsWithoutSettlementParameters;
                
                // Both dates are formatted as MM.yyyy, so a March-to-June range with the buffer
                // flag on gives "Dokumenty_bez_rozrachunków_03.<year>-06.<year>_Bufor_oznaczony".
                string fileName = $"Dokumenty_bez_rozrachunków_{param.PeriodFrom.ToString("MM.yyyy")}-{param.PeriodTo.ToString("MM.yyyy")}_Bufor_{(param.WithBuffer ? "oznaczony" : "nieoznaczony")}";
                // The export call gets only the file name; the rows come from the grid behind
                // IExport.
                export?.ExportGridDataToExcel(fileName);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd eksportu danych do pliku Excel:", ex.GetMessage()));
            }
        }

        /// <summary>
        /// Same proxy unwrapping as GetRowDTO, fixed to this report's DTO; any other row type gives
        /// null.
        /// </summary>
        private static DocumentsWithoutSettlementCardIndexDTO GetDocumentsWithoutSettlementRow(object obj)
        {
            object realRow = obj is DevExpress.Data.Async.Helpers.ReadonlyThreadSafeProxyForObjectFromAnotherThread proxy ?
                    proxy.OriginalRow :
                    obj;
            return realRow as DocumentsWithoutSettlementCardIndexDTO;
        }

        #endregion

        #region Financial Statements

        /// <summary>
        /// Inicjalizuje funkcjonalność sprawozdań finansowych
        /// </summary>
        private void InitializeFinancialStatements()
        {
            // Rejestracja serwisów UI
            _container.RegisterType<IFinancialStatementParametersUIService, FinancialStatementParametersUIService>();
            // The UI services are transient, so each Resolve builds a new instance.
            _container.RegisterType<IFinancialStatementUnboundDataHandler, FinancialStatementUnboundDataHandler>();

            // Rejestracja serwisu parametrów jako singleton w kontenerze
            _container.RegisterType<IFinancialStatementsParametersService, FinancialStatementsParametersService>(new ContainerControlledLifetimeManager());

            // Rejestracja ViewModel
            _container.RegisterType<FinancialStatementsCardIndexTopPluginViewModel>();

            // Rejestracja widoków i ViewModels
            // The list's view is one instance, the one the user has open, which the refresh and
            // copy commands resolve; the other views and view models are built on each Resolve.
            _container.RegisterType<FinancialStatementsCardIndexView>(new ContainerControlledLifetimeManager());
            // The view model, the parameters view and its view model are transient, so each
            // Resolve builds a fresh one.
            _container.RegisterType<FinancialStatementsCardIndexViewModel>();
            _container.RegisterType<FinancialStatementsParametersView>();
            _container.RegisterType<FinancialStatementsParametersViewModel>();

            // Rejestracja obsługi poleceń UI
            FinancialStatementsRegisterRoutedUICommandsHandlers();
        }

        /// <summary>
        /// Rejestracja obsługi poleceń UI dla sprawozdań finansowych
        /// </summary>
        private void FinancialStatementsRegisterRoutedUICommandsHandlers()
        {
            // Rejestracja poleceń UI
            shellNavigator.RegisterCommand(
                FinancialStatementsUICommands.OpenParametersFinancialStatements,
                OpenParametersFinancialStatementsExecuted,
                CanExecuteOpenParametersFinancialStatements);

            // Refresh, expand, collapse and copy are all bound here; their executed handlers below
            // each catch their own errors and show them.
            shellNavigator.RegisterCommand(
                FinancialStatementsUICommands.RefreshFinancialStatements,
                RefreshFinancialStatementsExecuted,
                CanExecuteRefreshFinancialStatements);

            shellNavigator.RegisterCommand(
                FinancialStatementsUICommands.ExpandAll,
                ExpandAllFinancialStatementsExecuted,
                CanExecuteExpandAllFinancialStatements);

            shellNavigator.RegisterCommand(
                FinancialStatementsUICommands.CollapseAll,
                CollapseAllFinancialStatementsExecuted,
                CanExecuteCollapseAllFinancialStatements);

            shellNavigator.RegisterCommand(
                FinancialStatementsUICommands.CopyToClipboard,
                CopyToClipboardFinancialStatementsExecuted,
                CanExecuteCopyToClipboardFinancialStatements);

            // Rejestracja pluginów poleceń w kontenerze
            _container.RegisterCommandPlugin<FinancialStatementsCardIndexDTO>("Rozwiń wszystko", "", FinancialStatementsUICommands.ExpandAll,
                () => false,
                () => true,
                new KeyGesture(Key.Down, ModifierKeys.Control, "Ctrl+↓"));

            // Ctrl+Up collapses every node, matching Ctrl+Down for expanding; neither plugin has
            // an icon key.
            _container.RegisterCommandPlugin<FinancialStatementsCardIndexDTO>("Zwiń wszystko", "", FinancialStatementsUICommands.CollapseAll,
                () => false,
                () => true,
                new KeyGesture(Key.Up, ModifierKeys.Control, "Ctrl+↑"));

            // Ctrl+C here is tied to this DTO's card index, separate from the Ctrl+C plugin of the
            // documents-without-settlement report.
            _container.RegisterCommandPlugin<FinancialStatementsCardIndexDTO>("Kopiuj do schowka", "", FinancialStatementsUICommands.CopyToClipboard,
                () => false,
                () => true,
                new KeyGesture(Key.C, ModifierKeys.Control));
        }
        
        #region Commands - OpenParameters

        /// <summary>
        /// Sprawdza czy można otworzyć parametry sprawozdań finansowych
        /// </summary>
        private void CanExecuteOpenParametersFinancialStatements(object sender, CanExecuteRoutedEventArgs e)
        {
            // Opening the parameters is always allowed, whatever the list state.
            e.CanExecute = true;
        }

        /// <summary>
        /// Otwiera parametry sprawozdań finansowych
        /// </summary>
        private void OpenParametersFinancialStatementsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Pokaż informację o otwarciu parametrów
                showMessage.ShowMessage("Otwieranie parametrów zestawień finansowych...");

                // The parameters view is transient, so every opening shows a freshly built dialog.
                FinancialStatementsParametersView parameterView = _container.Resolve<FinancialStatementsParametersView>();

                // Shown as a modal window sized 450 × 380; the result is a nullable bool.
                bool? dialogResult = shellNavigator.ShowDialog(parameterView, new OpenViewParams()
                {
                    Title = "Parametry",
                    WindowLayoutType = WindowLayoutType.ModalWindow,
                    Size = new System.Windows.Size { Height = 380, Width = 450 }
                });

                // Only an explicit true shows the confirmation; false and null (the window closed
                // without a result) show nothing.
                if (dialogResult == true)
                {
                    // Pokaż informację, że parametry zostały zastosowane
                    showMessage.ShowMessage("Parametry zestawień finansowych zostały zastosowane.");
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError("Błąd podczas otwierania parametrów: " + ex.Message);
            }
        }

        #endregion

        #region Commands - Refresh

        /// <summary>
        /// Sprawdza czy można odświeżyć sprawozdania finansowe
        /// </summary>
        private void CanExecuteRefreshFinancialStatements(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // The list view is a container singleton, so Resolve returns the instance that is
                // already open rather than a new one.
                var viewModel = _container.Resolve<FinancialStatementsCardIndexView>()?.DataContext as FinancialStatementsCardIndexViewModel;
                if (viewModel != null)
                {
                    // Blocks a second refresh while the view model reports one running.
                    e.CanExecute = !viewModel.IsRefreshing;
                }
                else
                {
                    // Without a view model as DataContext, the command stays enabled, and the
                    // executed handler then reports the missing view.
                    e.CanExecute = true;
                }
            }
            catch
            {
                // A failing resolve must not disable the command, since can-execute is queried
                // repeatedly; the command stays enabled.
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Odświeża sprawozdania finansowe
        /// </summary>
        private void RefreshFinancialStatementsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Znajdź aktywny widok FinancialStatementsCardIndexView
                var viewModel = _container.Resolve<FinancialStatementsCardIndexView>()?.DataContext as FinancialStatementsCardIndexViewModel;
                
                // A null view model goes to the else branch, which shows an error.
                if (viewModel != null)
                {
                    // Uruchom odświeżanie asynchronicznie
                    Task.Run(async () =>
                    {
                        // This runs on a thread-pool thread, so the handler returns before the
                        // refresh ends, and errors cannot reach the outer catch.
                        try
                        {
                            await viewModel.RefreshDataAsync();
                        }
                        catch (Exception ex)
                        {
                            // The error is shown through the application dispatcher because this
                            // catch runs off the UI thread.
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                showMessage.ShowError("Błąd podczas odświeżania: " + ex.Message);
                            });
                        }
                    });
                }
                else
                {
                    showMessage.ShowError("Nie można znaleźć aktywnego widoku sprawozdań finansowych do odświeżenia.");
                }
            }
            catch (Exception ex)
            {
                // This catches only errors raised before the background task starts, such as a
                // failing Resolve.
                showMessage.ShowError("Błąd podczas odświeżania: " + ex.Message);
            }
        }

        #endregion

        #region Commands - ExpandAll/CollapseAll
        
        /// <summary>
        /// Sprawdza czy można rozwinąć wszystkie węzły
        /// </summary>
        private void CanExecuteExpandAllFinancialStatements(object sender, CanExecuteRoutedEventArgs e)
        {
            // Expanding is always allowed; a missing tree simply makes the handler do nothing.
            e.CanExecute = true;
        }

        /// <summary>
        /// Rozwija wszystkie węzły w treeListControl
        /// </summary>
        private void ExpandAllFinancialStatementsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Przekazany sender jest teraz widokiem, nie kontekstem danych
                var view = sender as FinancialStatementsCardIndexView;
        
                // Only a FinancialStatementsCardIndexView as sender can be searched for the tree
                // control.
                if (view == null)
                {
                    showMessage.ShowError("Nieprawidłowy widok do rozwijania.");
                    return;
                }
        
                // Bezpośrednie użycie nazwy kontrolki zdefiniowanej w XAML
                var treeListControl = view.FindName("treeListControl") as DevExpress.Xpf.Grid.TreeListControl;
        
                // Rozwinięcie wszystkich węzłów
                var treeListView = treeListControl?.View;
                // FindName looks up the name declared in the view's XAML; if the control or its
                // view is missing, nothing happens and no message is shown.
                if (treeListView != null)
                {
                    // Works on the tree's view, not the control, because expanding and collapsing
                    // are view operations.
                    treeListView.ExpandAllNodes();
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError("Błąd podczas rozwijania: " + ex.Message);
            }
        }

        /// <summary>
        /// Sprawdza czy można zwinąć wszystkie węzły
        /// </summary>
        private void CanExecuteCollapseAllFinancialStatements(object sender, CanExecuteRoutedEventArgs e)
        {
            // Collapsing is always allowed, like expanding.
            e.CanExecute = true;
        }

        /// <summary>
        /// Zwija wszystkie węzły w treeListControl
        /// </summary>
        private void CollapseAllFinancialStatementsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Przekazany sender jest teraz widokiem, nie kontekstem danych
                var view = sender as FinancialStatementsCardIndexView;
                
                // Same sender check as the expand handler; any other sender shows an error and
                // stops.
                if (view == null)
                {
                    showMessage.ShowError("Nieprawidłowy widok do zwijania.");
                    return;
                }
                
                // Bezpośrednie użycie nazwy kontrolki zdefiniowanej w XAML
                var treeListControl = view.FindName("treeListControl") as DevExpress.Xpf.Grid.TreeListControl;
                
                // Zwijanie wszystkich węzłów
                var treeListView = treeListControl?.View;
                // If the named control or its view is missing, the handler quietly does nothing,
                // as in the expand handler.
                if (treeListView != null)
                {
                    treeListView.CollapseAllNodes();
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError("Błąd podczas zwijania: " + ex.Message);
            }
        }
        #endregion

        #region Commands - CopyToClipboard

        /// <summary>
        /// Sprawdza czy można skopiować do schowka
        /// </summary>
        private void CanExecuteCopyToClipboardFinancialStatements(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copying to the clipboard is always allowed, whatever the list state.
            e.CanExecute = true;
        }

        #endregion

        #endregion
    }
}
