/*
 * Wires the accounting turnovers views and the declarations subsystem into the module's Unity
 * container. For turnovers, it reads the parameters stored for a turnovers view, derives
 * parameters for the monthly or accounting-records views from them, opens those views, and
 * publishes filter events keyed by a unique element. For declarations, InitializeDeclarations
 * registers repositories, services, JPK export types and named data plugins.
 * PostInitializeDeclarations then registers declaration models and creates the lazy service
 * holders. The _declarationsService and _declarationsUIService properties, and the access checks
 * and tooltip built on them, depend on those lazies, so they only work once post-initialization
 * has run.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using DevExpress.Data.Async.Helpers;
using Prism.Events;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Enums;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.FK.Api.BusinessLayer;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Events;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.Module.UIServices.Declarations;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.JPK.ApplicationLayer.Domain;
using Sage.PL.JPK.ApplicationLayer.Interface;
using Sage.PL.JPK.ApplicationLayer.Services;
using Sage.PL.JPK.ViewLayer.Services;
using Sage.PL.JPK_SF.Interfaces;
using Sage.PL.JPK_SF.Interfaces.Repositories;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.CommonDocuments.Client;
using Symfonia.Common.PDFCreator;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.DAL.Repositories.PDFCreator;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.JPK;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.CIT8E.v3;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.CIT8E.v4;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.VIU_DO;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Services;

/// <summary>
/// Obroty miesięczne, parametry
/// </summary>
namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        #region Obroty miesięcznie

        /// <summary>
        /// Grid rows may arrive wrapped in a DevExpress read-only proxy for cross-thread access. In
        /// that case the original row is unwrapped first. The result is null when neither the
        /// argument nor the unwrapped row is an AccountingTurnoversTreeRow.
        /// </summary>
        private AccountingTurnoversTreeRow GetAccountingTurnoversRow(object obj)
        {
            ReadonlyThreadSafeProxyForObjectFromAnotherThread proxy = obj as ReadonlyThreadSafeProxyForObjectFromAnotherThread;
            return (proxy != null ? proxy.OriginalRow : obj) as AccountingTurnoversTreeRow;
        }

        /// <summary>
        /// Opens a new monthly turnovers view for the account in the event args. Nothing happens
        /// when no account is given. If the access check fails, it returns silently. Any exception
        /// is reported by message only, not with the stack trace.
        /// </summary>
        private void OpenAccountingTurnoversPerMonthExecuted(AccountingTurnoversTreeViewEventArgs eventArgs)
        {
            IFkNavigator fkNavigator = _container.Resolve<IFkNavigator>();
            if (eventArgs.account != null)
            {
                try
                {
                    if (!AuthorizeAccountingRecordsAccess())
                    {
                        return;
                    }
                    var parametersManager = _container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>();
                    // Builds and stores the monthly parameters before the view exists and returns
                    // their Uid. That Uid is assigned to the view below, so the view can find its
                    // own parameters.
                    string viewUniqueId = PrepareAccountingTurnoverPerMonthParameters(eventArgs.uId, parametersManager, eventArgs.account);

                    // OpenNewIfExists makes each call open a separate window, even for the same
                    // account. The account text is appended to the title.
                    var viewTask = shellNavigator.ShowViewAsync(() => {
                        return CreateView<AccountingTurnoversPerMonthCardIndexView>();
                    }, new FkOpenViewParams { OpenNewIfExists = true, Title = "Obroty miesięcznie: " + eventArgs.account });

                    // Reading Result blocks the calling thread until the navigator's task
                    // finishes. The null-conditional operator covers a null task.
                    AccountingTurnoversPerMonthCardIndexView accountingTurnoversPerMonthCardIndexView = viewTask?.Result;
                    if (accountingTurnoversPerMonthCardIndexView != null)
                    {
                        accountingTurnoversPerMonthCardIndexView.UniqueId = viewUniqueId;
                    }

                    // Only grids that implement ICardIndexGridLoadingPanel get the loading panel.
                    // For any other grid, loadingPanel stays null and both panel steps are
                    // skipped.
                    ICardIndexGridLoadingPanel loadingPanel = viewTask?.Result?.CardIndexGrid as ICardIndexGridLoadingPanel;
                    if (loadingPanel != null)
                    {
                        loadingPanel.ShowLoadingPanel = true;
                    }

                    // The background task does not touch the panel itself. It marshals back to the
                    // WPF dispatcher with Invoke, because ShowLoadingPanel is a UI property.
                    Task.Run(() => {
                        if (loadingPanel != null)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() => loadingPanel.ShowLoadingPanel = false);
                        }
                    });
                }
                catch (Exception e)
                {
                    showMessage.ShowError(e.Message);
                }
            }
        }

        /// <summary>
        /// Takes the parameter string stored for the source turnovers view, parses it into an
        /// XDocument, and has the monthly filter manager derive monthly parameters for the given
        /// account. A null uid is passed to the manager. The returned value is the text of the Uid
        /// child under the AccountingTurnoverPerMonthParameters element of the derived document.
        /// </summary>
        private string PrepareAccountingTurnoverPerMonthParameters(IUniqueElement uid, IAccountingTurnoversPerMonthCardIndexFilterManager accountingTurnoversPerMonthCardIndexFilterManager,
            string account)
        {
            // pobieram parametry z widoku obroty
            var xDocumentTurnovers = FindAccountingTurnoversCardIndexForSender(uid)
                .GetXDocument();
            // tworzę właściwe parametry
            var xDocumentRecords = accountingTurnoversPerMonthCardIndexFilterManager.CreateParametersFromTurnoversFor(null, xDocumentTurnovers, account);
            // The same XML is also handed to the metadata DTO factory as an
            // AccountingTurnoverPerMonthParameters object. The DTO it creates is not kept.
            _container.Resolve<IMetadataDTOFactory>().CreateFromData<AccountingTurnoverPerMonthParameters>(xDocumentRecords.ToString());
            return xDocumentRecords.GetElement("AccountingTurnoverPerMonthParameters").GetElement("Uid").Value;
        }

        /// <summary>
        /// Publishes the filter string through Prism's event aggregator together with the uid.
        /// Subscribers can then match the event to the one monthly view that owns that uid, rather
        /// than every open monthly view.
        /// </summary>
        private void SetAccountingTurnoversPerMonthFilter(IUniqueElement uid, string filterString)
        {
            _container.Resolve<IEventAggregator>()
                .GetEvent<PubSubEvent<UniqueFilterAppliedEvent<AccountingTurnoversPerMonthCardIndexDTO>>>()
                .Publish(new UniqueFilterAppliedEvent<AccountingTurnoversPerMonthCardIndexDTO>(uid, filterString));
        }
        #endregion

        #region Obroty

        /// <summary>
        /// Shows the modal turnovers parameters form for the view identified by uid. On failure,
        /// the full exception text is shown, not just its message.
        /// </summary>
        public void ShowParametersAccountingTurnovers(IUniqueElement uid)
        {
            try
            {
                var popupUiService = _container.Resolve<IPopupUIService>();
                var dataMetadataService = _container.Resolve<IDataMetadataService>();
                var serviceFactory = _container.Resolve<Common.Interfaces.IServiceFactory>();

                // One name selects the data metadata, the UI metadata and the window name, so all
                // three must exist under "AccountingTurnoverParameters".
                const string metadataFileName = "AccountingTurnoverParameters";
                var metadataRepo = _container.Resolve<IUIMetadataRepository>();

                // The data operations service comes from the common service factory rather than
                // the Unity container, and is cast to the concrete UI service type. A different
                // type returned there would make the cast throw.
                var dataOperationsService =
                    (AccountingTurnoverParametersDataOperationsUIService)
                        serviceFactory.Resolve(typeof(AccountingTurnoverParametersDataOperationsUIService));
                var filterManager = _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();
                // Parameters for uid are created first so that GetParametersFor below returns
                // initial data for the form.
                filterManager.CreateParametersFor(uid);

                PopupServiceArgs args = new PopupServiceArgs()
                {
                    DataMetadata = dataMetadataService.GetDataMetadataXml(metadataFileName),
                    UiMetadata = metadataRepo.GetUIMetadata(metadataFileName),
                    DataOperationsService = dataOperationsService,
                    InitialData = filterManager.GetParametersFor(uid)
                };
                // A fixed 375 by 260 modal form. IsSingleInstanceWindow stops a second copy of
                // this form from being opened.
                PopupServicePresentationArgs presentation = new PopupServicePresentationArgs()
                {
                    Title = "Parametry",
                    Name = metadataFileName,
                    LayoutType = WindowLayoutType.Form,
                    WindowType = WindowType.Modal,
                    Width = 375,
                    Height = 260,
                    IsSingleInstanceWindow = true
                };
                popupUiService.Show(args, presentation);
            }
            catch (Exception e)
            {
                showMessage.ShowError(e.ToString());
            }
        }

        /// <summary>
        /// Opens a new numbered turnovers tree view after the access check. It records an
        /// open-window telemetry entry, then opens the parameters dialog for that view.
        /// </summary>
        private void ShowAccountingTurnoversCardIndexViewExecuted()
        {
            try
            {
                if (!AuthorizeAccountingRecordsAccess())
                {
                    return;
                }

                // The task's Result is read right away below, so the calling thread waits for the
                // view to be shown before the parameters dialog opens.
                Task<AccountingTurnoversTreeCardIndexView> viewTask = ShowNewNumberedAccountingTurnoversCardIndexView();
                SaveOpenWindowTelemetry("Obroty na kontach - otwarcie", 100, "Raporty/Konta");
                OpenParametersAccountingTurnoversExecuted(viewTask.Result, null);
            }
            catch (Exception e)
            {
                showMessage.ShowError(e.Message);
            }
        }

        /// <summary>
        /// Registers the unique-filters side bar for turnover tree rows, under the name the
        /// existing comment requires to stay fixed.
        /// </summary>
        private void AccountingTurnoversRegisterCardIndexPlugins()
        {
            // musi mieć stała nazwę, ponieważ z innych widoków może wykonywać operacje rejestracji dodatkowych pluginów
            _container.RegisterMultipleUniqueFiltersSideBar<AccountingTurnoversTreeRow>(true, false);
        }
        #endregion

        /// <summary>
        /// Derives accounting-records parameters from the parameters of the turnovers view that
        /// raised the command. The sender is cast with as, so a sender that is not an
        /// AccountingTurnoversTreeCardIndexView is passed on as null.
        /// </summary>
        private XDocument PrepareAccountingRecordsParameters(object sender, IAccountingRecordsCardIndexFilterManager accountingRecordsCardIndexFilterManager, IUniqueElement uid)
        {
            // pobieram parametry z widoku obroty
            var accountingTurnoversCardIndexFilterManager = _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();
            // This helper casts to the concrete view type, whereas
            // FindAccountingTurnoversCardIndexForSender casts to IUniqueElement. Both then ask the
            // same filter manager for parameters.
            var view = sender as AccountingTurnoversTreeCardIndexView;
            var xDocumentTurnovers = accountingTurnoversCardIndexFilterManager.GetParametersFor(view)
                .GetXDocument();
            // tworzę właściwe parametry
            return accountingRecordsCardIndexFilterManager.CreateParametersFromTurnoversFor(uid, xDocumentTurnovers);
        }

        /// <summary>
        /// Does nothing for a null document. Both repository steps see the same document.
        /// </summary>
        private void UpdateAccountingRecordsParameters(XDocument xDocumentRecords)
        {
            if (xDocumentRecords != null)
            {
                var repository = _container.Resolve<IAccountingRecordsCardIndexRepository>();
                // ustawiam wynikowy filtr comboboxa
                if (repository.UpdateAccountingRecordParametersSettings(xDocumentRecords))
                {
                    // BO/OR components are filled only when the settings update reports success. A
                    // false result leaves the components untouched.
                    repository.FillAccountingRecordsBOORComponentsBO(xDocumentRecords);
                }
            }
        }

        /// <summary>
        /// This mirrors SetAccountingTurnoversPerMonthFilter but publishes for the
        /// accounting-records DTO. Only records views listening for that DTO type receive it.
        /// </summary>
        private void SetAccountingRecordsFilter(IUniqueElement uid, string filterString)
        {
            _container.Resolve<IEventAggregator>()
                .GetEvent<PubSubEvent<UniqueFilterAppliedEvent<AccountingRecordsCardIndexDTO>>>()
                .Publish(new UniqueFilterAppliedEvent<AccountingRecordsCardIndexDTO>(uid, filterString));
        }

        /// <summary>
        /// Returns the parameter string stored for the sender. A sender that does not implement
        /// IUniqueElement is passed to the filter manager as null.
        /// </summary>
        private string FindAccountingTurnoversCardIndexForSender(object sender)
        {
            var cardIndexFilterManager = _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();
            var uniqueElement = sender as IUniqueElement;
            return cardIndexFilterManager.GetParametersFor(uniqueElement);
        }

        /// <summary>
        /// The first read resolves the service through the lazy created in
        /// PostInitializeDeclarations. Because that registration is container-controlled, later
        /// reads return the same instance.
        /// </summary>
        private IDeclarationsService _declarationsService
        {
            get
            {
                return _lazyDeclarationsService.Value;
            }
        }

        /// <summary>
        /// Works the same way as _declarationsService, for the declarations UI service and its
        /// lazy.
        /// </summary>
        private IDeclarationsUIService _declarationsUIService
        {
            get
            {
                return _lazyDeclarationsUIService.Value;
            }
        }

        /// <summary>
        /// Registrations given a ContainerControlledLifetimeManager, or made with
        /// RegisterSingleton, yield one shared instance per container. Those registered with plain
        /// RegisterType and no manager create a new instance on every resolve.
        /// </summary>
        private void InitializeDeclarations()
        {
            _container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<DeclarationsCardIndexDTO>, DeclarationsCardIndexQueryableSource>();
            _container.RegisterTypeWithOurPolicy<ICardIndexNavigator<DeclarationsCardIndexView>, CardIndexNavigator<DeclarationsCardIndexView>>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IDeclarationsRepository, DeclarationsRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IDeclarationsUIService, DeclarationsUIService>(new ContainerControlledLifetimeManager());
            _container.RegisterTypeWithOurPolicy<IDeclarationsService, DeclarationsService>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IDeclarationDataPluginFactory, DeclarationDataPluginFactory>(new ContainerControlledLifetimeManager());
            _container.RegisterTypeWithOurPolicy<IPrintDeclarationDataRepository, PrintDeclarationDataRepository>(new ContainerControlledLifetimeManager());

            // These helpers run after the repositories and services above are registered. The menu
            // step subscribes an event handler, so calling this method twice would attach that
            // handler twice.
            DeclarationsRegisterCardIndexPlugins();
            DeclarationsRegisterMenuOperations();
            DeclarationsRegisterRoutedUICommands();
            DeclarationsRegisterRoutedUICommandsHandlers();

            _container.RegisterType<IDataPluginForDeclarationProvider, DataPluginForDeclarationProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDeclarationSerializer, DeclarationSerializer>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDeclarationModelProvider, DeclarationModelProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IDeclarationSerializerService, ApplicationLayer.Declarations.Services.DeclarationSerializerService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISpecialFieldsRepository, SpecialFieldsRepository>(new ContainerControlledLifetimeManager());

            // The named data plugins are registered after the provider, serializer and model
            // provider registrations they sit alongside.
            RegisterDeclarationDataPlugins();

            _container.RegisterType<IDeclarationParametersRepository, DeclarationParametersRepository>();
            _container.RegisterType<IDeclarationsFilterDialogUIService, DeclarationsChoosePeriodUIService>();
            _container.RegisterType<ICIT8ValidatorService, CIT8ValidatorService>();
            // The plugin is registered under the name of the COIT8E_DEKLARACJA11 report type, so
            // it can be resolved by that report-type name. The Excel export plugin below uses the
            // same key.
            _container.RegisterType<IJpkToXmlExportServicePlugin, JpkKrPdToXmlExportServicePlugin>(ReportType.COIT8E_DEKLARACJA11.ToString());
            _container.RegisterSingleton<IJpkToXmlExportService, JpkToXmlExportService>();
            _container.RegisterType<IJpkKrPdReportDataRepository, JpkKrPdReportDataRepository>();
            _container.RegisterType<IJpkKrPdReportDataService, JpkKrPdReportDataService>();
            _container.RegisterType<IJpkKrPdDataSourceWithCache, JpkKrPdDataSourceWithCache>();
            _container.RegisterType<IJpkKrPdSettingsAndDataStateService, JpkKrPdSettingsAndDataStateService>();
            _container.RegisterType<IJpkReportRepository, EdxJpkReportRepository>();
            _container.RegisterType<IRPDDataRepository, RPDDataRepository>();
            _container.RegisterType<IJpkReportToExcelExportService, JpkReportToExcelExportService>();
            _container.RegisterType<IJpkReportToExcelExportServicePlugin, JpkKrPdReportToExcelExportServicePlugin>(ReportType.COIT8E_DEKLARACJA11.ToString());
            _container.RegisterSingleton<IJpkExportUIService, JpkExportUIService>();
            _container.RegisterType<JpkReportsExportService, JpkReportsExportService>();
            _container.RegisterType<IJpkFinancialYearProvider, JpkFinancialYearProvider>();
            _container.RegisterType<IWorkResultsLogger, WorkResultsLogger>();
            // Resolves IDIContainer at this point, so that interface must already be registered
            // when declarations are initialized.
            PDFCreatorInitializer.Setup(_container.Resolve<IDIContainer>());
        }

        /// <summary>
        /// Must run after InitializeDeclarations, because it resolves IDeclarationModelProvider and
        /// the declarations services registered there.
        /// </summary>
        private void PostInitializeDeclarations()
        {
            RegisterDeclarationsModels();

            // Passing true makes the Lazy thread-safe (ExecutionAndPublication). If several
            // threads read the property at once, only one resolve runs.
            _lazyDeclarationsService = new Lazy<IDeclarationsService>(() => _container.Resolve<IDeclarationsService>(), true);
            _lazyDeclarationsUIService = new Lazy<IDeclarationsUIService>(() => _container.Resolve<IDeclarationsUIService>(), true);

            // The resolved instance is discarded, so this call only causes a construction.
            // JpkReportsExportService is registered transient, so each resolve builds a new one.
            _container.Resolve<JpkReportsExportService>();
        }

        /// <summary>
        /// Model keys VIU-DO, CIT-8E_3 and CIT-8E_4 are the same strings used for the matching data
        /// plugins. The CIT/EZ and ORD-ZU plugin keys have no model registered here.
        /// </summary>
        private void RegisterDeclarationsModels()
        {
            var declarationModelProvider = _container.Resolve<IDeclarationModelProvider>();

            declarationModelProvider.RegisterDeclarationModel<VIU_DO_Declaration>("VIU-DO");
            declarationModelProvider.RegisterDeclarationModel<CIT8E_3_Declaration>("CIT-8E_3");
            declarationModelProvider.RegisterDeclarationModel<CIT8E_4_Declaration>("CIT-8E_4");
        }

        /// <summary>
        /// Each plugin is a named registration of IDeclarationDataPlugin, so a plugin is resolved
        /// by its declaration key. The suffixes _3 and _4 separate the v3 and v4 classes that share
        /// the names CITEZ_3_DataPlugin and ORDZU_3_DataPlugin. Registering a key a second time
        /// replaces the earlier mapping.
        /// </summary>
        private void RegisterDeclarationDataPlugins()
        {
            _container.RegisterType<IDeclarationDataPlugin, VIU_DO_DataPlugin>("VIU-DO");
            _container.RegisterType<IDeclarationDataPlugin, CIT8E_3_DataPlugin>("CIT-8E_3");
            _container.RegisterType<IDeclarationDataPlugin, ApplicationLayer.Declarations.CIT8E.v4.CIT8E_4_DataPlugin>("CIT-8E_4");
            _container.RegisterType<IDeclarationDataPlugin, ApplicationLayer.Declarations.CIT8E.v3.CITEZ_3_DataPlugin>("CIT/EZ_3_3");
            _container.RegisterType<IDeclarationDataPlugin, ApplicationLayer.Declarations.CIT8E.v4.CITEZ_3_DataPlugin>("CIT/EZ_3_4");
            _container.RegisterType<IDeclarationDataPlugin, ApplicationLayer.Declarations.CIT8E.v3.ORDZU_3_DataPlugin>("ORD-ZU_3_3");
            _container.RegisterType<IDeclarationDataPlugin, ApplicationLayer.Declarations.CIT8E.v4.ORDZU_3_DataPlugin>("ORD-ZU_3_4");

        }

        /// <summary>
        /// Adds a handler to the shared menu operations register on every call. Each extra call
        /// makes the handler run once more per event.
        /// </summary>
        private void DeclarationsRegisterMenuOperations()
        {
            cardIndexMenuOperationsRegister.MenuOperationsNeeded += CardIndexMenuOperationsRegister_MenuOperationsNeeded;
        }

        private void DeclarationsRegisterCardIndexPlugins()
        {
            _container.RegisterMultipleFiltersSideBar<DeclarationsCardIndexDTO>(true, true);
        }

        /// <summary>
        /// Delegates to the lazily resolved declarations service, so it is usable only after
        /// PostInitializeDeclarations.
        /// </summary>
        private bool HasJPKReportsAccess()
        {
            return _declarationsService.CheckUserHasJPKReportsAccess();
        }

        /// <summary>
        /// Delegates to the declarations service in the same way as the JPK check, so the same
        /// post-initialization requirement applies.
        /// </summary>
        private bool HasEDeclarationsAccess()
        {
            return _declarationsService.CheckUserHasEDeclarationsAccess();
        }

        /// <summary>
        /// Builds a two-line tooltip: the first line covers JPK report details and the second
        /// covers e-declaration details. Each line is either the allowed text or the no-rights
        /// text. For a user with JPK access but no e-declarations access, the tooltip is the JPK
        /// details text, a line break, then the e-declarations no-rights text.
        /// </summary>
        private void SetToolbarViewEDetailsButtonTooltip()
        {
            var sb = new StringBuilder();
            if (HasJPKReportsAccess())
            {
                sb.AppendLine(Properties.Resources.WyswietlenieSzczegolowRaportuJPK);
            }
            else
            {
                sb.AppendLine(Properties.Resources.BrakPrawDoWyswietleniaSzczegolowJPK);
            }
            if (HasEDeclarationsAccess())
            {
                sb.AppendLine(Properties.Resources.WyswietlenieSzczegolowEDeklaracji);
            }
            else
            {
                sb.AppendLine(Properties.Resources.BrakPrawDoWyswietleniaSzczegolowEDeklaracji);
            }
            // Trim removes the trailing line break left by the last AppendLine before the text is
            // set on the command.
            commandValueSource_ViewEDetails.Tooltip = sb.ToString().Trim();
        }
    }
}
