/*
 * Handles commands for two account reports: turnovers on the last analytical level, and account
 * 456 correspondence. For each report, routed commands lead to Executed and CanExecute handlers.
 * These read the report parameters, either from the filter manager keyed by the card index control
 * or from the view model's "Parameters" open parameter. They then export the grid to Excel or PDF,
 * open a source document, or refresh the list. The turnovers refresh writes the parameters back,
 * builds a filter string and publishes it as an event, passing UI work to the dispatcher from a
 * background task. Each handler catches its own exceptions and shows them through showMessage.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Data.Async.Helpers;
using DevExpress.Xpf.Grid;
using Microsoft.Extensions.Logging.Abstractions;
using Prism.Commands;
using Prism.Events;
using Prism.Modularity;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.Common;
using Sage.PL.Common.Application;
using Sage.PL.Common.Application.ViewModels.CardIndex;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Enums;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Common.Tools;
using Sage.PL.Common.Wpf;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Interfaces;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using Unity;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        #region Akcje eksportu danych do formatu eksel

        /// <summary>
        /// Metoda obsługująca kliknięcie w eksport danych raportu Obroty na kontach – ostatni poziom analityczny do formatu eksel
        /// </summary>
        private void ExportTurnoversLastAnalyticalLevelToExcelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // When the parameter is not a CardIndexCommandParam, or it has no IExport, this is
                // null and the export calls below are skipped by the ?. operator.
                var exportInterface = (e.Parameter as CardIndexCommandParam)?.GetInterface<IExport>();

                // The filter manager keeps the report parameters per control, and this method
                // reads them back for the control that raised the command.
                var cardIndexFilterManager = _container.Resolve<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager>();
                var metadataDTOFactory = _container.Resolve<IMetadataDTOFactory>();

                var control = sender as CardIndexControl;

                // GetParametersFor returns the stored parameters as a string, and the metadata
                // factory turns that string into the typed parameters object whose nullable fields
                // are read below.
                var parameters = metadataDTOFactory.CreateFromData<AccountingTurnoversLastAnalyticalLevelParameters>(
                    cardIndexFilterManager.GetParametersFor(control));

                // The file name is built from the period (both ends as MM.yyyy) followed by two
                // flag suffixes. For example, Buffer true and YearEndTransfer false add
                // "_Bufor-oznaczony_RZiS-niedoliczony".
                var shortFileName = "Obroty na kontach - ostatni poziom analityczny " +
                                    $"_{parameters.PeriodFrom.Value.ToString("MM.yyyy")}-{parameters.PeriodTo.Value.ToString("MM.yyyy")}";

                shortFileName +=
                        $"_Bufor-{(parameters.Buffer.Value ? "oznaczony" : "nieoznaczony")}";

                shortFileName +=
                        $"_RZiS-{(parameters.YearEndTransfer.Value ? "doliczony" : "niedoliczony")}";

                var cardIndexGridControl = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;

                // The overload with true is called when at least one grid row is selected, and the
                // one-argument overload otherwise. If the grid cannot be found, the one-argument
                // overload is used.
                if (cardIndexGridControl != null && cardIndexGridControl.SelectedRowsCount > 0)
                    exportInterface?.ExportGridDataToExcel(shortFileName, true);
                else
                    exportInterface?.ExportGridDataToExcel(shortFileName);

            }
            catch (Exception ex)
            {
                // The heading and the exception text are joined with a newline, so they appear on
                // separate lines of the error dialog.
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd eksportu danych do pliku Excel:",
                    ex.GetMessage()));
            }
        }

       /// <summary>
       /// Metoda określa czy istnieją wiersze w kontrolce.
       /// </summary>
        private void CanExecuteAccountingTurnoversLastAnalyticalLevelRefresh(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // Refresh is enabled only when the grid has at least one row and its collection is
                // not loading.
                var cardIndexGridControl = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;

                // If no grid is found, CanExecute keeps its default of false.
                if (cardIndexGridControl != null)
                {
                    e.CanExecute = (cardIndexGridControl.TotalRowsCount > 0) && !IsLoadingCollection(e);
                }
            }
            catch
            {
                // Any failure while checking disables the command instead of letting the exception
                // escape the command system.
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Metoda obsługująca kliknięcie w przycisk odśwież w menu obroty na kontach ostatniego poziomu analitycznego
        /// </summary>
        private void AccountingTurnoversLastAnalyticalLevelRefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // This is declared outside the try so that the background task's finally block can
            // still hide the panel.
            ICardIndexGridLoadingPanel cardIndexGridLoadingPanel = null;

            try
            {
                if (e.Parameter is CardIndexCommandParam commandParam)
                    cardIndexGridLoadingPanel = commandParam.GetInterface<ICardIndexGridLoadingPanel>();

                if (cardIndexGridLoadingPanel != null)
                {
                    // The loading panel is shown before the background work starts, and STEP 3
                    // hides it again.
                    cardIndexGridLoadingPanel.ShowLoadingPanel = true;
                }

                var accountingTurnoversLastAnalyticalLevelCardIndexFilterManager = _container.Resolve<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager>();
                var control                                                      = sender as CardIndexControl;
                // The sender's stored parameters are read and parsed to XML here, on the calling
                // thread. Inside STEP 2 they are written back as text before the filter string is
                // built.
                var xDocument                                                    = FindAccountingTurnoversLastAnalyticalLevelCardIndexForSender(sender).GetXDocument();
                var metadataDTOFactory                                           = _container.Resolve<IMetadataDTOFactory>();

                // STEP 1
                var task = Task.Run(() =>
                {
                    // Holds the message from a failed STEP 2, so that the error is shown only
                    // after the panel is hidden and the grid refreshed. The task is not awaited,
                    // so the handler returns at once.
                    var err = string.Empty;

                    try
                    {
                        // To jest metoda synchroniczna. Czyli ten krok trwa. 

                        // STEP 2
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            // CreateFilterStringFor takes only the control, so it works from what
                            // SetParametersFor has just stored. Reversing the two calls would
                            // build the filter from the earlier parameters.
                            accountingTurnoversLastAnalyticalLevelCardIndexFilterManager.SetParametersFor(
                                control, xDocument.ToString());

                            var filterString = accountingTurnoversLastAnalyticalLevelCardIndexFilterManager.CreateFilterStringFor(control);

                            // Publishes the new filter string for this control through the event
                            // aggregator.
                            SetAccountingTurnoversLastAnalyticalLevelFilter(control, filterString);
                        });
                    }
                    catch (Exception ex)
                    {
                        // Only the message is kept, and it is shown later on the dispatcher.
                        err = ex.Message;
                    }
                    finally
                    {
                        // STEP 3
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            // This runs in finally, so the panel is hidden and the grid refreshed
                            // even when STEP 2 throws.
                            if (cardIndexGridLoadingPanel != null)
                            {
                                cardIndexGridLoadingPanel.ShowLoadingPanel = false;
                            }
                            // The original sender and event arguments are passed on to the grid's
                            // standard refresh handler.
                            CardIndexGridControlCommands.RefreshExecuted(sender, e);
                        });
                    }

                    // The error dialog is raised last, after the refresh, and on the UI thread.
                    if (!string.IsNullOrWhiteSpace(err))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The lambda returns ShowError's result, so Invoke takes its Func
                            // overload. The returned value is not used.
                            return showMessage.ShowError(err);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches only failures that happen before the task starts, such as resolving
                // services or reading parameters. Failures inside the task go through err.
                showMessage.ShowError(ex.Message);
            }
        }
        #endregion

        #region Raport obroty na kontach ostatniego poziomu analitycznego
        /// <summary>
        /// Metoda wyświetlająca widok raportu obroty na kontach ostatniego poziomu analitycznego.
        /// </summary>
        private void ShowAccountingTurnoversLastAnalyticalLevelCardIndexViewExecuted()
        {
            // If access is not authorized, the method returns without opening the view or logging
            // telemetry.
            try
            {
                // Autoryzuj Dostęp do okna.
                if (AuthorizeAccountingRecordsAccess() == false)
                    return;

                // The view is shown asynchronously, and the telemetry call is made before its
                // result is read.
                var task = ShowAccountingTurnoversLastAnalyticalLevelCardIndexView();

                TelemetryTrackPageView(TelemetryPageViewDataType.TurnoversLastAnalyticalLevel,
                    "Otwarcie okna: Obroty na kontach - ostatni poziom analityczny",
                    "Raporty\\Konta\\Obroty na kontach - ostatni poziom analityczny",
                    "");

                // task.Result waits until the view is shown. The view is then passed as the sender
                // to the parameters handler, with no event arguments.
                OpenParametersAccountingTurnoversLastAnalyticalLevelExecuted(task.Result, null);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Metoda rejestrująca widok obroty na kontach ostatniego poziomu analitycznego.
        /// </summary>
        private Task<AccountingTurnoversLastAnalyticalLevelCardIndexView> ShowAccountingTurnoversLastAnalyticalLevelCardIndexView()
        {
            var registry = _container.Resolve<IInstancesRegistry>(nameof(AccountingTurnoversLastAnalyticalLevelCardIndexView));
            // The view is created before navigation so that its InstanceNumber can go into the
            // title. OpenNewIfExists true lets several instances of the report be open side by
            // side.
            var view = this.CreateView<AccountingTurnoversLastAnalyticalLevelCardIndexView>();

            return shellNavigator.ShowViewAsync(() => view,
                new FkOpenViewParams
                {
                    OpenNewIfExists = true,
                    Title = $"Obroty na kontach - ostatni poziom analityczny ({view.InstanceNumber})"
                });
        }

        /// <summary>
        /// Metoda tworzy parametry raportu obroty na kontach ostatniego poziomu analitycznego.
        /// </summary>
        public void ShowParametersAccountingTurnoversLastAnalyticalLevel(IUniqueElement uid)
        {
            try
            {
                // Shows the parameter popup for one report instance, keyed by uid.
                var popupUIService = _container.Resolve<IPopupUIService>();
                var dataMetadataService = _container.Resolve<IDataMetadataService>();

                // Metoda ConstructService() obsługuje mechanizm wstrzykiwania zależności za pomocą kontenera Unity
                var serviceFactory = _container.Resolve<Common.Metadata.API.Services.IServiceFactory>();
                var metadataName = nameof(AccountingTurnoversLastAnalyticalLevelParameters);
                var uiMetadataRepository = _container.Resolve<IUIMetadataRepository>();
                // The factory builds the service through the container, and the result is cast to
                // the concrete data operations type the popup needs.
                var dataOperationsService = (AccountingTurnoversLastAnalyticalLevelParametersDataOperationsUIService)serviceFactory
                    .ConstructService(typeof(AccountingTurnoversLastAnalyticalLevelParametersDataOperationsUIService));
                var cardIndexFilterManager = _container.Resolve<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager>();

                // Parameters for the uid are created first, so that GetParametersFor below has
                // initial data to give the popup.
                cardIndexFilterManager.CreateParametersFor(uid);

                // The popup is a fixed-size modal dialog (375 by 260) with a single instance,
                // driven by the data and UI metadata registered under the parameters type name.
                popupUIService.Show(
                    new PopupServiceArgs
                    {
                        DataMetadata = dataMetadataService.GetDataMetadataXml(metadataName),
                        UiMetadata = uiMetadataRepository.GetUIMetadata(metadataName),
                        DataOperationsService = dataOperationsService,
                        InitialData = cardIndexFilterManager.GetParametersFor(uid)
                    },
                    new PopupServicePresentationArgs
                    {
                        Title = "Parametry",
                        Name = metadataName,
                        LayoutType = WindowLayoutType.Popup,
                        WindowType = WindowType.ModalDialogTekst,
                        Width = 375,
                        Height = 260,
                        IsSingleInstanceWindow = true
                    });

            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this shows the full ex.ToString(), stack trace
                // included.
                showMessage.ShowError(ex.ToString());
            }
        }

        /// <summary>
        /// Metoda wyszukuje filtrów dla raportu obroty na kontach ostatniego poziomu analitycznego.
        /// </summary>
        private string FindAccountingTurnoversLastAnalyticalLevelCardIndexForSender(object sender)
        {
            // Despite its name, this does not search; it returns the stored parameter string for
            // the sender.
            var cardIndexFilterManager = _container
                .Resolve<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager>();

            // A sender that is not an IUniqueElement gives a null uid, which is passed on
            // unchanged.
            var uid = sender as IUniqueElement;

            return cardIndexFilterManager.GetParametersFor(uid);
        }

        /// <summary>
        /// Metoda ustawia filtry dla raportu obroty na kontach ostatniego poziomu analitycznego.
        /// </summary>
        private void SetAccountingTurnoversLastAnalyticalLevelFilter(IUniqueElement uid, string filterString)
        {
            // The event carries the uid together with the filter string for the turnovers DTO
            // type.
            _container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<UniqueFilterAppliedEvent<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>>>()
                .Publish(new UniqueFilterAppliedEvent<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>(uid, filterString));
        }
        #endregion

        #region Raport Korespondencja kont 456

        /// <summary>
        /// Registers the correspondence report's data source, repository, toolbar plugins and
        /// command handlers in the container and shell navigator.
        /// </summary>
        private void InitializeAccountsCorrespondenceCardIndexView()
        {
            _container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<AccountsCorrespondenceCardIndexDTO>,
                AccountsCorrespondenceCardIndexQueryableSource>();

            _container.RegisterType<IAccountsCorrespondenceCardIndexRepository, Sage.PL.FK.Api.DAL.Repositories.AccountsCorrespondenceCardIndexRepository>();

            // Alt+E opens the parameters, a left double click opens the row's document, and F5
            // refreshes the grid. The Excel export has no gesture.
            _container.RegisterCommandPlugin<AccountsCorrespondenceCardIndexDTO>("Parametry", "ParametersIcon",
                AccountsCorrespondenceUICommands.OpenParameters, () => true, () => false,
                new KeyGesture(Key.E, ModifierKeys.Alt));

            _container.RegisterCommandPlugin<AccountsCorrespondenceCardIndexDTO>("Dokument", "ShowcaseDocumentIcon",
                AccountsCorrespondenceUICommands.OpenDocument, () => true, () => false,
                new MouseGesture(MouseAction.LeftDoubleClick));

            _container.RegisterCommandPlugin<AccountsCorrespondenceCardIndexDTO>("Odśwież", "RefreshIcon2",
                CardIndexGridControlCommands.Refresh, () => true, () => false,
                new KeyGesture(Key.F5, ModifierKeys.None));

            _container.RegisterCommandPlugin<AccountsCorrespondenceCardIndexDTO>("Eksport do Excela", "ExcelIcon", 
                AccountsCorrespondenceUICommands.ExportToExcel, () => true, () => false);

            // The top plugin view model is registered under a name, so it sits alongside other
            // plugins for the same DTO type.
            _container.RegisterType<ICardIndexPlugin<AccountsCorrespondenceCardIndexDTO>, AccountsCorrespondenceCardIndexTopPluginViewModel>(
                nameof(AccountsCorrespondenceCardIndexTopPluginViewModel));

            // Each command is bound to its Executed and CanExecute handlers below. Print is bound
            // here but has no toolbar plugin in this method.
            shellNavigator.RegisterCommand(AccountsCorrespondenceUICommands.OpenParameters,
                OpenParametersOnAccountsCorrespondenceExecuted, CanExecuteOpenParametersOnAccountsCorrespondence);

            shellNavigator.RegisterCommand(AccountsCorrespondenceUICommands.OpenDocument,
                OpenDocumentOnAccountsCorrespondenceExecuted, CanExecuteOpenDocumentOnAccountsCorrespondence);

            shellNavigator.RegisterCommand(AccountsCorrespondenceUICommands.Print,
                PrintOnAccountsCorrespondenceExecuted, CanExecutePrintOnAccountsCorrespondence);

            shellNavigator.RegisterCommand(AccountsCorrespondenceUICommands.ExportToExcel,
                ExportToExcelOnAccountsCorrespondenceExecuted, CanExecuteExportToExcelOnAccountsCorrespondence);
        }
        
        private void PostInitializeAccountsCorrespondence()
        {
            // Adds the report to the internal navigation under Raporty\Konta\ with Order 12.
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(_AccountsCorrespondenceViewTitle,
                @"Raporty\Konta\", new DelegateCommand(ShowAccountsCorrespondenceCardIndexViewExecuted))
            {
                Order = 12
            });
        }

        #endregion
        
        /// <summary>
        /// Like the other correspondence commands, this is disabled only while the collection is
        /// loading.
        /// </summary>
        private void CanExecuteOpenParametersOnAccountsCorrespondence(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !IsLoadingCollection(e);

        private void OpenParametersOnAccountsCorrespondenceExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var commandParams = e.Parameter as CardIndexCommandParam;
                // The view comes from the command parameter when there is one. Otherwise it is
                // found by walking up from the sender: CardIndexControl, then its parent Grid,
                // then that grid's parent view.
                var view = commandParams == null
                               ? ((sender as CardIndexControl)?.Parent as System.Windows.Controls.Grid)?.Parent as AccountsCorrespondenceCardIndexView
                               : commandParams.GetInterface<AccountsCorrespondenceCardIndexView>();

                // The parameters are the "Parameters" open parameter of the view model. If the
                // cast fails, this is null.
                var accountsCorrespondenceParameters = ((CardIndexViewModel)view._viewModel)?.GetOpenParam("Parameters") as
                    AccountsCorrespondenceParameters;
                
                view.OpenParametersAccountsCorrespondenceView(accountsCorrespondenceParameters);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd podczas wyświetlania okna parametrów:",
                    ex.GetMessage()));
            }
        }

        private void CanExecuteOpenDocumentOnAccountsCorrespondence(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !IsLoadingCollection(e);

        private void OpenDocumentOnAccountsCorrespondenceExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The current item may be a thread-safe proxy, so it is unwrapped into the DTO
                // first. A row that is not the DTO gives null and nothing opens.
                var row = GetAccountsCorrespondenceRow(((CardIndexCommandParam)e.Parameter).CurrentItem);
                var navigator = _container.Resolve<IFkNavigator>();

                // DocumentSource "B" is passed as 1 and any other value as 0.
                if (row != null)
                    navigator.OpenDocument(
                        (int)row.YearId, 
                        row.DocumentSource == "B" ? 1 : 0,
                        row.DocumentId, 0);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd eksportu danych do pliku Excel:",
                                                 ex.GetMessage()));
            }
        }

        private void CanExecuteExportToExcelOnAccountsCorrespondence(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !IsLoadingCollection(e);

        private void ExportToExcelOnAccountsCorrespondenceExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var exportInterface = (e.Parameter as CardIndexCommandParam)?.GetInterface<IExport>();

                // A missing export interface becomes an exception, so the user sees the standard
                // export error message.
                if (exportInterface == null)
                    throw new InvalidCastException("Brak interfejsu IExport");

                var commandParams = e.Parameter as CardIndexCommandParam;
                var view = commandParams == null
                    ? ((sender as CardIndexControl)?.Parent as System.Windows.Controls.Grid)?.Parent as AccountsCorrespondenceCardIndexView
                    : commandParams.GetInterface<AccountsCorrespondenceCardIndexView>();
                // The view and parameters are found as in the parameters handler, so the period
                // can be put into the file name.
                var parameters = ((CardIndexViewModel)view._viewModel)?.GetOpenParam("Parameters") as AccountsCorrespondenceParameters;

                // For example, PeriodFrom and PeriodTo formatted as MM.yyyy produce
                // "Korespondencja_kont_456_<from>-<to>".
                var shortFileName = "Korespondencja_kont_456_" +
                                    $"{parameters.PeriodFrom.ToString("MM.yyyy")}-{parameters.PeriodTo.ToString("MM.yyyy")}";

                exportInterface.ExportGridDataToExcel(shortFileName);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd eksportu danych do pliku Excel:",
                                                  ex.GetMessage()));
            }
        }

        private void CanExecutePrintOnAccountsCorrespondence(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = !IsLoadingCollection(e);

        private void PrintOnAccountsCorrespondenceExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Printing works by exporting the grid to PDF through the same IExport interface.
                var exportInterface = (e.Parameter as CardIndexCommandParam)?.GetInterface<IExport>();

                if (exportInterface == null)
                    throw new InvalidCastException("Brak interfejsu IExport");

                exportInterface.ExportGridDataToPdf();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(string.Join(Environment.NewLine, "Błąd eksportu danych do pliku PDF:", ex.GetMessage()));
            }
        }

        private void ShowAccountsCorrespondenceCardIndexViewExecuted()
        {
            try
            {
                // Telemetry is recorded before the view is shown.
                TelemetryTrackPageView(
                    TelemetryPageViewDataType.TurnoversLastAnalyticalLevel,
                    "Otwarcie okna: " + _AccountsCorrespondenceViewTitle,
                    $"Raporty\\Konta\\{_AccountsCorrespondenceViewTitle}",
                    "");

                // OpenNewIfExists false means a view that is already open is reused. The view is
                // resolved from the container only inside the factory lambda.
                shellNavigator.ShowViewAsync(() => _container.Resolve<AccountsCorrespondenceCardIndexView>(),
                    new FkOpenViewParams
                    {
                        OpenNewIfExists = false,
                        Title = _AccountsCorrespondenceViewTitle
                    });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Rows from the asynchronous source can be
        /// ReadonlyThreadSafeProxyForObjectFromAnotherThread wrappers, and their OriginalRow holds
        /// the real DTO. Any other object is cast directly, and a failed cast gives null.
        /// </summary>
        private static AccountsCorrespondenceCardIndexDTO GetAccountsCorrespondenceRow(object obj) =>
            ((obj as ReadonlyThreadSafeProxyForObjectFromAnotherThread)?.OriginalRow ?? obj) as
            AccountsCorrespondenceCardIndexDTO;

        /// <summary>
        /// The markers service is created on first access and reused after that.
        /// </summary>
        private IAccountsMarkersService _accountsMarkersService => _lazyAccountsMarkersService.Value;
    }
}
