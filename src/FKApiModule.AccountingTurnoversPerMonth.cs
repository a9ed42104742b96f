/*
 * Handles the monthly account-turnovers card index inside the module and registers the
 * last-analytical-level turnovers card index. The per-month handlers all start from the parameters
 * the turnovers filter manager keeps for a view's unique element. Those parameters feed the
 * parameters popup, the drill-down into an account-records view, the Excel file name, the PDF
 * header and the refresh. Every handler resolves its services from the shared `_container` on each
 * call, and most report failures through the shared `showMessage`. For the last analytical level,
 * `InitializeAccountingTurnoversLastAnalyticalLevel` registers types, commands and command
 * handlers, and `PostInitializeAccountingTurnoversLastAnalyticalLevel` then registers its
 * data-operations service.
 */
using Prism.Modularity;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.Common.Application;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.FK.Api.ApplicationLayer.Implementations;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.DbInterceptors;
using Sage.PL.FK.Api.DAL.Helpers;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Sage.PL.FK.Api.ViewLayer.Views;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Command handler for opening the parameters popup: it records telemetry first and then
        /// opens the popup for the sender. A sender that is not an `IUniqueElement` is passed on as
        /// null.
        /// </summary>
        private void OpenParametersAccountingTurnoversPerMonthExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveOpenWindowTelemetry("Obroty miesięczne na kontach - parametry - otwarcie", 100, "Button/First Entry");
            ShowParametersAccountingTurnoversPerMonth(sender as IUniqueElement);
        }

        /// <summary>
        /// Adds the multiple-filters side bar to card indexes of the monthly turnovers DTO.
        /// </summary>
        private void AccountingTurnoversPerMonthRegisterCardIndexPlugins()
        {
            _container.RegisterMultipleFiltersSideBar<AccountingTurnoversPerMonthCardIndexDTO>(true, false);
        }

        private void AccountingTurnoversPerMonthRegisterMenuOperations()
        {
        }

        /// <summary>
        /// Builds and shows the single-instance parameters popup. Data metadata and UI metadata are
        /// both looked up under the same name, and the popup's initial data is the parameter set
        /// the filter manager currently holds for `uid`. Any failure during resolution or display
        /// is shown with the full exception text, not just its message.
        /// </summary>
        public void ShowParametersAccountingTurnoversPerMonth(IUniqueElement uid)
        {
            try
            {
                var popupUiService = _container.Resolve<IPopupUIService>();
                var dataMetadataService = _container.Resolve<IDataMetadataService>();
                var serviceFactory = _container.Resolve<Common.Interfaces.IServiceFactory>();

                var dataMaintenanceUIMetadataName = "AccountingTurnoverPerMonthParameters";

                var uiMetadataRepository = _container.Resolve<IUIMetadataRepository>();
                // The data-operations service comes from the service factory, not from the
                // container, and is cast to its concrete type.
                var dataOperationsService = (AccountingTurnoverPerMonthParametersDataOperationsUIService)
                    serviceFactory.Resolve(typeof(AccountingTurnoverPerMonthParametersDataOperationsUIService));

                var accountingTurnoversPerMonthCardIndexFilterManager = _container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>();
                var popupArgs = new Sage.PL.Common.Metadata.API.DTO.PopupServiceArgs
                {
                    DataMetadata = dataMetadataService.GetDataMetadataXml(dataMaintenanceUIMetadataName),
                    UiMetadata = uiMetadataRepository.GetUIMetadata(dataMaintenanceUIMetadataName),
                    DataOperationsService = dataOperationsService,
                    InitialData = accountingTurnoversPerMonthCardIndexFilterManager.GetParametersFor(uid)
                };

                var popupPresentationArgs = new Sage.PL.Common.Metadata.API.DTO.PopupServicePresentationArgs
                {
                    Title = "Parametry",
                    Name = "AccountingTurnoverPerMonthParameters",
                    LayoutType = Sage.PL.App.Interfaces.Enums.WindowLayoutType.MultipleFilters,
                    WindowType = Sage.PL.Common.Metadata.API.Enums.WindowType.ForReport,
                    Width = 375,
                    Height = 230,
                    IsSingleInstanceWindow = true
                };

                popupUiService.Show(popupArgs, popupPresentationArgs);
            }
            catch (Exception ex)
            {
                this.showMessage.ShowError(ex.ToString(), null);
            }

        }

        private void OpenAccountingRecordsFromTurnoversPerMonthExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The sender's unique id serves as a re-entrancy key, so a second run of this command
            // for the same view is refused while the first is still in progress.
            string uniqueId = (sender as IUniqueElement)?.UniqueId;
            bool ownsUniqueId = false;
            try
            {
                // `ownsUniqueId` records whether this call added the key, so that only the caller
                // that added it removes it. Access is checked only after the key is taken, and a
                // denied check leaves cleanup to the finally block.
                if( !(ownsUniqueId = TryAddExecutingUniqueId(uniqueId)) || !AuthorizeAccountingRecordsAccess())
                {
                    return;
                }

                IAccountingRecordsCardIndexFilterManager accountingRecordsCardIndexFilterManager = _container.Resolve<IAccountingRecordsCardIndexFilterManager>();

                CardIndexCommandParam cardIndexCommandParam = e.Parameter as CardIndexCommandParam;
                // The turnovers view is taken from the command parameter if there is one.
                // Otherwise it is found by walking up from the sender control, through its parent
                // grid, to the view.
                AccountingTurnoversPerMonthCardIndexView view = cardIndexCommandParam != null
                    ? cardIndexCommandParam.GetInterface<AccountingTurnoversPerMonthCardIndexView>()
                    : ((sender as CardIndexControl)?.Parent as System.Windows.Controls.Grid)?.Parent as AccountingTurnoversPerMonthCardIndexView;

                // Reading `Result` waits for the new records view on the calling thread. The
                // loading panel, the parameters and the later refresh all depend on that view.
                Task<AccountingRecordsCardIndexView> viewTask = ShowNewNumberedAccountingRecordsCardIndexView();

                ICardIndexGridLoadingPanel cardIndexGridLoadingPanel = viewTask?.Result?.CardIndexGrid as ICardIndexGridLoadingPanel;
                if (cardIndexGridLoadingPanel != null)
                {
                    cardIndexGridLoadingPanel.ShowLoadingPanel = true;
                }

                // The drill-down filter is built synchronously, from the turnovers parameters and
                // the new records view, before any background work starts.
                XDocument xDocumentAccountingRecords = PrepareAccountingRecordsParametersFromTurnoversPerMonth(accountingRecordsCardIndexFilterManager, view, viewTask?.Result);

                // Saving the parameters runs on a thread-pool thread, so repository work does not
                // run on the UI thread.
                Task parametersTask = Task.Run(() =>
                {
                    UpdateAccountingRecordsParametersFromTurnoversPerMonth(xDocumentAccountingRecords);
                });

                SaveOpenWindowTelemetry("Zapisy na kontach - otwarcie", 50, "Obroty miesięczne");

                // The continuation runs whether the update succeeded or failed. Its UI work
                // (hiding the panel, showing any error, refreshing the grid and starting response
                // tracking) is marshalled back to the dispatcher.
                parametersTask.ContinueWith((innerTask) =>
                {
                    // The re-entrancy key is held until the update has ended and is removed here;
                    // the finally block below leaves it to this continuation.
                    TryRemoveExecutingUniqueId(uniqueId);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (cardIndexGridLoadingPanel != null)
                        {
                            cardIndexGridLoadingPanel.ShowLoadingPanel = false;
                        }

                        if (innerTask.IsFaulted)
                        {
                            // Only the first inner exception's message is shown, and the grid is
                            // still refreshed afterwards.
                            showMessage.ShowError(innerTask.Exception.InnerException.Message, null);
                        }

                        CardIndexGridControlCommands.RefreshExecutedWithoutBusyIndicator(viewTask?.Result, e);

                        // Response tracking starts only when a filter document was produced and
                        // the segmented-tables setting for this id does not report execute-over.
                        // It begins after a half-second pause.
                        bool executeOver = GetExecuteOverFromSegmentedTablesSetting(uniqueId);
                        if (xDocumentAccountingRecords != null && !executeOver)
                        {
                            Thread.Sleep(500);
                            StartResponseTracking(xDocumentAccountingRecords, viewTask?.Result);
                        }
                    });
                });
                // The continuation now owns the key. Clearing the flag stops the finally block
                // from removing it while the update may still be running.
                ownsUniqueId = false;
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message, null);
            }
            finally
            {
                // This runs only on an early return or an exception before the continuation was
                // scheduled, so the key never stays stuck after a failure.
                if (ownsUniqueId)
                    TryRemoveExecutingUniqueId(uniqueId);
            }
        }

        /// <summary>
        /// Converts the turnovers view's parameters into an account-records filter document for the
        /// records view. With the default empty `period`, the stored date range is used as is. With
        /// a period value, both `PeriodFrom` and `PeriodTo` are set to it, which narrows the range
        /// to that single period.
        /// </summary>
        private XDocument PrepareAccountingRecordsParametersFromTurnoversPerMonth(IAccountingRecordsCardIndexFilterManager accountingRecordsCardIndexFilterManager, IUniqueElement accountingTurnoversPerMonthUniqueId, IUniqueElement accountingRecordsUniqueId, string period = "")
        {
            IAccountingTurnoversPerMonthCardIndexFilterManager accountingTurnoversPerMonthCardIndexFilterManager = _container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>();
            XDocument xDocumentAccountingTurnoversPerMonth = accountingTurnoversPerMonthCardIndexFilterManager.GetParametersFor(accountingTurnoversPerMonthUniqueId).GetXDocument();

            if (period != "")
            {
                xDocumentAccountingTurnoversPerMonth.Root.Element("PeriodFrom").Value = period;
                xDocumentAccountingTurnoversPerMonth.Root.Element("PeriodTo").Value = period;
            }

            return accountingRecordsCardIndexFilterManager.CreateParametersFromTurnoversFor(accountingRecordsUniqueId, xDocumentAccountingTurnoversPerMonth);
        }

        /// <summary>
        /// Stores the records filter settings, and only when the repository reports that they
        /// changed does it fill the components for that filter. A null document does nothing. This
        /// runs off the UI thread, inside the task started by the drill-down handler.
        /// </summary>
        private void UpdateAccountingRecordsParametersFromTurnoversPerMonth(XDocument xDocumentRecords)
        {
            if (xDocumentRecords != null)
            {
                IAccountingRecordsCardIndexRepository accountingRecordsCardIndexRepository = _container.Resolve<IAccountingRecordsCardIndexRepository>();
                bool wasUpdated = accountingRecordsCardIndexRepository.UpdateAccountingRecordParametersSettings(xDocumentRecords);
                if (wasUpdated)
                {
                    accountingRecordsCardIndexRepository.FillAccountingRecordsBOORComponentsBO(xDocumentRecords);
                }
            }
        }

        /// <summary>
        /// Builds a descriptive Excel file name from the current parameters and exports the grid.
        /// The export interface comes from the command parameter, while the parameters come from
        /// the sender control. Without an export interface, the name is still built but nothing is
        /// exported.
        /// </summary>
        private void ExportToExcelAccountingTurnoversPerMonthExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IExport export = (e.Parameter as CardIndexCommandParam)?.GetInterface<IExport>();

            IAccountingTurnoversPerMonthCardIndexFilterManager accountingTurnoversPerMonthCardIndexFilterManager = _container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>();
            IMetadataDTOFactory metadataDTOFactory = _container.Resolve<IMetadataDTOFactory>();

            CardIndexControl cardIndexControl = sender as CardIndexControl;
            AccountingTurnoverPerMonthParameters accountingTurnoverPerMonthParameters = metadataDTOFactory.CreateFromData<AccountingTurnoverPerMonthParameters>
                (accountingTurnoversPerMonthCardIndexFilterManager.GetParametersFor(cardIndexControl));

            var accountNames = accountingTurnoverPerMonthParameters.Account.Value.ToString().Split(';');
            // With more than ten semicolon-separated accounts, index is the position where the
            // eleventh entry starts, just after the first ten and their separators, so only the
            // first ten are kept before "[...]" is appended. With ten or fewer, index is the count
            // itself, which never exceeds 10, so the full list is used.
            var index = accountNames.Length > 10 ? string.Join(";", accountNames, 0, 10).Length + 1 : accountNames.Length;

            // With 11 accounts `100;200;...;900;110;120`, the first ten joined give 3 × 10 + 9 =
            // 39 characters, so index is 40. `Substring(0, 40)` ends at `110;`, and `[...]`
            // follows it.
            var accounts = index > 10
                ? accountingTurnoverPerMonthParameters.Account.Value.ToString().Substring(0, index) + "[...]"
                : accountingTurnoverPerMonthParameters.Account.Value.ToString();
            // Both dates are parsed from their string form and written in the current culture's
            // short-date format, which becomes the period part of the name.
            var period = $"_{DateTime.Parse(accountingTurnoverPerMonthParameters.PeriodFrom.Value.ToString()).ToShortDateString()}-{DateTime.Parse(accountingTurnoverPerMonthParameters.PeriodTo.Value.ToString()).ToShortDateString()}";
            var buffer = $"_Bufor-{(accountingTurnoverPerMonthParameters.Buffer.Value ? "oznaczony" : "nieoznaczony")}";
            var yearEndTransfer = $"_RZiS-{(accountingTurnoverPerMonthParameters.YearEndTransfer.Value ? "doliczony" : "niedoliczony")}";

            string fileName = $"Obroty_miesięcznie_{accounts}{period}{buffer}{yearEndTransfer}";
            // Wildcard account masks are made readable in the name. `?` and `*` are each replaced
            // with a fixed word.
            if (fileName.Contains("*") || fileName.Contains("?"))
            {
                fileName = fileName.Replace("?", "_Pojedyncza-zmienna");
                fileName = fileName.Replace("*", "Wszystkie");
            }
            // When no currency is set, the all-currencies suffix is appended, so the name always
            // ends with a currency part.
            fileName = string.IsNullOrEmpty(accountingTurnoverPerMonthParameters.EXTCurrency.Value) == false ? $"{fileName}_Waluty-{accountingTurnoverPerMonthParameters.EXTCurrency.Value}" : $"{fileName}_Waluty-Wszystkie";

            export?.ExportGridDataToExcel(fileName, false);
        }

        /// <summary>
        /// Opening account records is disabled while the card index collection is loading.
        /// </summary>
        private void CanExecuteOpenAccountingRecordsFromTurnoversPerMonth(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsLoadingCollection(e);
        }

        /// <summary>
        /// Printing follows the same rule: it is not allowed during loading.
        /// </summary>
        private void CanExecutePrintAccountingTurnoversPerMonth(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsLoadingCollection(e);
        }

        /// <summary>
        /// Re-applies the sender's stored parameters to the view and refreshes its grid. Parameters
        /// are read synchronously, then a background task marshals the set-and-filter step and the
        /// refresh to the dispatcher. Errors from the set-and-filter step are caught inside the
        /// task and shown only after the loading panel is hidden and the refresh has run. The outer
        /// catch covers only the synchronous part.
        /// </summary>
        private void AccountingTurnoversPerMonthRefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!AuthorizeAccountingRecordsAccess())
                {
                    return;
                }

                ICardIndexGridLoadingPanel cardIndexGridLoadingPanel = null;

                AccountingTurnoversPerMonthCardIndexView control = null;

                // With a command parameter, the loading panel and the view both come from it.
                // Otherwise, no panel is shown and the view is found by walking up from the
                // sender, as in the drill-down handler.
                if (e.Parameter is CardIndexCommandParam cardIndexCommandParam)
                {
                    cardIndexGridLoadingPanel = cardIndexCommandParam.GetInterface<ICardIndexGridLoadingPanel>();
                    if (cardIndexGridLoadingPanel != null)
                    {
                        cardIndexGridLoadingPanel.ShowLoadingPanel = true;
                    }

                    control = cardIndexCommandParam.GetInterface<AccountingTurnoversPerMonthCardIndexView>();
                }
                else
                {
                    control = ((sender as CardIndexControl)?.Parent as System.Windows.Controls.Grid)?.Parent as AccountingTurnoversPerMonthCardIndexView;
                }

                IAccountingTurnoversPerMonthCardIndexFilterManager accountingTurnoversPerMonthCardIndexFilterManager = _container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>();

                // Parameters are read as text for the sender and parsed into a document here, on
                // the calling thread, before the task starts.
                XDocument xDocumentAccountingTurnoversPerMonth = FindAccountingTurnoversPerMonthCardIndexForSender(sender).GetXDocument();

                IMetadataDTOFactory metadataDTOFactory = _container.Resolve<IMetadataDTOFactory>();

                Task task = Task.Run(() =>
                {
                    string message = string.Empty;
                    try
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The parameters read for the sender are written back under the view
                            // control's identity, and the filter is then reset with an empty
                            // value.
                            accountingTurnoversPerMonthCardIndexFilterManager.SetParametersFor(control, xDocumentAccountingTurnoversPerMonth.ToString());

                            SetAccountingTurnoversPerMonthFilter(control, string.Empty);
                        });
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                    finally
                    {
                        // This always runs, so the loading panel is hidden and the grid refreshed
                        // even when setting the parameters failed.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (cardIndexGridLoadingPanel != null)
                            {
                                cardIndexGridLoadingPanel.ShowLoadingPanel = false;
                            }
                            CardIndexGridControlCommands.RefreshExecuted(sender, e);
                        });
                    }

                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        Application.Current.Dispatcher.Invoke<MessageResult>(() =>
                        {
                            return showMessage.ShowError(message, null);
                        });
                    }

                });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message, null);
            }
        }

        /// <summary>
        /// Returns the stored parameter text for the sender. A sender that is not an
        /// `IUniqueElement` is looked up with null.
        /// </summary>
        private string FindAccountingTurnoversPerMonthCardIndexForSender(object sender)
        {
            IAccountingTurnoversPerMonthCardIndexFilterManager accountingTurnoversPerMonthCardIndexFilterManager = _container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>();
            IUniqueElement uniqueElement = sender as IUniqueElement;
            return accountingTurnoversPerMonthCardIndexFilterManager.GetParametersFor(uniqueElement);
        }

        /// <summary>
        /// Exports the grid to PDF with a two-part header built from the parameters. The first part
        /// names the accounting year. The second part lists the account, the sources (books, plus
        /// buffer and year-end transfer when selected), the month range, whether opening balances
        /// are included, and the currency.
        /// </summary>
        private void PrintAccountingTurnoversPerMonthExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                IPeriodRepository periodRepository = _container.Resolve<IPeriodRepository>();
                IMetadataDTOFactory metadataDTOFactory = _container.Resolve<IMetadataDTOFactory>();
                AccountingTurnoverPerMonthParameters accountingTurnoverPerMonthParameters = metadataDTOFactory.CreateFromData<AccountingTurnoverPerMonthParameters>
                    (FindAccountingTurnoversPerMonthCardIndexForSender(sender));

                string[] tabPrintName = new string[2];
                IDateProvider dateProvider = _container.Resolve<IDateProvider>();
                DateTime? date = dateProvider.GetCurrentPostingDate();

                var year = accountingTurnoverPerMonthParameters.PeriodFrom.Value.ToString("yyyy");
                var month = accountingTurnoverPerMonthParameters.PeriodFrom.Value.ToString("MM");

                // The accounting year is found from the year and month of `PeriodFrom`. For a
                // `PeriodFrom` of 2023-04-15, it reads the year for term (2023, 4).
                var accountingYear = periodRepository.ReadYearForTerm(int.Parse(year), int.Parse(month));

                tabPrintName[0] = "ROK: " + accountingYear.Name;
                tabPrintName[1] = "Konto: " + accountingTurnoverPerMonthParameters.Account.Value;

                tabPrintName[1] += "\nObroty z ksiąg" + (accountingTurnoverPerMonthParameters.Buffer.Value ? " i bufora" : "") + (accountingTurnoverPerMonthParameters.YearEndTransfer.Value ? " z kwotami wyksięgowanymi na konto \"Wynik finansowy\"" : "");

                tabPrintName[1] += $"\nOkres: od {accountingTurnoverPerMonthParameters.PeriodFrom.Value.ToString("MM-yyyy")}" +
                                $" do {accountingTurnoverPerMonthParameters.PeriodTo.Value.ToString("MM-yyyy")}";

                tabPrintName[1] += "\nBO w obrotach narastająco: " + (accountingTurnoverPerMonthParameters.IncludeBO.Value ? "tak" : "nie");
                tabPrintName[1] += "\nWaluta: " + accountingTurnoverPerMonthParameters.EXTCurrency.Value;

                // Only a card index control can export. Any other sender raises an exception,
                // which the catch below shows as an error message.
                if (sender is CardIndexControl cardIndexControl)
                {
                    cardIndexControl.ExportGridDataToPdf(tabPrintName, false, false, date);
                }
                else
                {
                    throw new Exception("Nie powiodła się operacja eksport do pdf");
                }
            }
            catch (Exception ex)
            {
                this.showMessage.ShowError(ex.Message, null);
            }
        }

        /// <summary>
        /// Registers everything the last-analytical-level card index needs. A named singleton
        /// instance registry is injected into the view's `InstancesRegistry` property, followed by
        /// the queryable source, navigator, repositories, UI service and function parameters. The
        /// query interceptor is initialised next, then commands, then their handlers.
        /// </summary>
        private void InitializeAccountingTurnoversLastAnalyticalLevel()
        {
            // The registry must be registered before the next statement resolves it by the same
            // name. Otherwise that resolve would not return this singleton.
            _container.RegisterSingleton<IInstancesRegistry, InstancesRegistry>("AccountingTurnoversLastAnalyticalLevelCardIndexView");
            _container.RegisterType<AccountingTurnoversLastAnalyticalLevelCardIndexView>(
                new InjectionProperty("InstancesRegistry", _container.Resolve<IInstancesRegistry>("AccountingTurnoversLastAnalyticalLevelCardIndexView")));

            _container.RegisterTypeWithOurPolicy<IUniqueQueryableSource<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>,
                        AccountingTurnoversLastAnalyticalLevelCardIndexQueryableSource>();

            // Container-controlled lifetime makes the navigator, both repositories and the UI
            // service one shared instance per container.
            _container.RegisterTypeWithOurPolicy<ICardIndexNavigator<AccountingTurnoversLastAnalyticalLevelCardIndexView>,
                        CardIndexNavigator<AccountingTurnoversLastAnalyticalLevelCardIndexView>>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IAccountingTurnoversLastAnalyticalLevelCardIndexRepository,
                                    AccountingTurnoversLastAnalyticalLevelCardIndexRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IAccountingTurnoversLastAnalyticalLevelCardIndexSettingsRepository,
                                    AccountingTurnoversLastAnalyticalLevelCardIndexSettingsRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IAccountingTurnoversLastAnalyticalLevelViewUIService,
                                    AccountingTurnoversLastAnalyticalLevelViewUIService>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IAccountingTurnoversLastAnalyticalLevelFunctionParameters,
                                                 AccountingTurnoversLastAnalyticalLevelFunctionParameters>();

            AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor.Initialize();
            AccountingTurnoversLastAnalyticalLevelRegisterRoutedUICommands();
            AccountingTurnoversLastAnalyticalLevelRegisterRoutedUICommandsHandlers();
        }

        /// <summary>
        /// Registers the parameters data-operations service with its data XPaths. It resolves
        /// `IMainDataOperationsService` from the container, so it depends on that service's
        /// registration.
        /// </summary>
        public void PostInitializeAccountingTurnoversLastAnalyticalLevel()
        {
            _container.Resolve<IMainDataOperationsService>()
                .RegisterDataOperationsService<AccountingTurnoversLastAnalyticalLevelParametersDataOperationsUIService>(
                    AccountingTurnoversLastAnalyticalLevelParametersDataOperationsUIService.DataXPaths);
        }

        /// <summary>
        /// Adds three toolbar command plugins: parameters (Alt+E), refresh (F5) and Excel export
        /// (no shortcut). It also registers the filter manager as a container singleton and the top
        /// and bottom plugin view models under distinct names, so both can be registered against
        /// the same plugin interface.
        /// </summary>
        private void AccountingTurnoversLastAnalyticalLevelRegisterRoutedUICommands()
        {
            _container.RegisterCommandPlugin<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>(
                "Parametry", "ParametersIcon", AccountingTurnoversLastAnalyticalLevelUICommands.OpenParameters,
                () => { return true; },
                () => { return false; }, new KeyGesture(Key.E, ModifierKeys.Alt));

            _container.RegisterCommandPlugin<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>(
                "Odśwież", "RefreshIcon2", AccountingTurnoversLastAnalyticalLevelUICommands.Refresh,
                () => { return true; },
                () => { return false; }, new KeyGesture(Key.F5, ModifierKeys.None));

            _container.RegisterCommandPlugin<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>(
                "Eksport do Excela", "ExcelIcon", AccountingTurnoversLastAnalyticalLevelUICommands.ExportToExcel,
                () => { return true; },
                () => { return false; });

            _container.RegisterType<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager, AccountingTurnoversLastAnalyticalLevelFilterManager>(new ContainerControlledLifetimeManager());

            _container.RegisterType<ICardIndexPlugin<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>,
                         AccountingTurnoversLastAnalyticalLevelCardIndexTopPluginViewModel>("AccountingTurnoversLastAnalyticalLevelCardIndexTopPluginViewModel");
            _container.RegisterType<ICardIndexPlugin<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>,
                         AccountingTurnoversLastAnalyticalLevelCardIndexBottomPluginViewModel>("AccountingTurnoversLastAnalyticalLevelCardIndexBottomPluginViewModel");
        }

        /// <summary>
        /// Binds each of the three routed commands to its executed and can-execute handlers through
        /// the shell navigator.
        /// </summary>
        private void AccountingTurnoversLastAnalyticalLevelRegisterRoutedUICommandsHandlers()
        {
            shellNavigator.RegisterCommand(AccountingTurnoversLastAnalyticalLevelUICommands.OpenParameters,
                OpenParametersAccountingTurnoversLastAnalyticalLevelExecuted, CanExecuteOpenParametersAccountingTurnoversLastAnalyticalLevel);
            shellNavigator.RegisterCommand(AccountingTurnoversLastAnalyticalLevelUICommands.ExportToExcel,
                ExportTurnoversLastAnalyticalLevelToExcelExecuted, CanExecuteExportTurnoversOnLastAnalyticalLevelToExcel);
            shellNavigator.RegisterCommand(AccountingTurnoversLastAnalyticalLevelUICommands.Refresh,
                AccountingTurnoversLastAnalyticalLevelRefreshExecuted, CanExecuteAccountingTurnoversLastAnalyticalLevelRefresh);
        }

        /// <summary>
        /// Opening the parameters is always allowed.
        /// </summary>
        private void CanExecuteOpenParametersAccountingTurnoversLastAnalyticalLevel(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Opens the parameters popup for the sender. A sender that is not an `IUniqueElement` is
        /// passed as null.
        /// </summary>
        private void OpenParametersAccountingTurnoversLastAnalyticalLevelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IUniqueElement uniqueElement = sender as IUniqueElement;
            ShowParametersAccountingTurnoversLastAnalyticalLevel(uniqueElement);
        }

        /// <summary>
        /// Export is enabled only when the grid has rows and is not loading. When no grid can be
        /// obtained from the parameter, `CanExecute` is left unchanged, which WPF defaults to
        /// false. Any exception disables the command.
        /// </summary>
        private void CanExecuteExportTurnoversOnLastAnalyticalLevelToExcel(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var cardIndex = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;
                if (cardIndex != null)
                {
                    e.CanExecute = cardIndex.TotalRowsCount > 0 && !IsLoadingCollection(e);
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }
    }
}
