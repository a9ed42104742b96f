/*
 * Wires the FK API features into a Prism and Unity application as a module, in three stages. The
 * constructor keeps the injected services, registers the module with the modules container,
 * registers validators and hands the date provider to CurrentProgramDateOperator. RegisterTypes
 * then builds one AutoMapper instance and registers it, along with further types, directly on the
 * shared Unity container. OnInitialized runs the feature initializers inside a
 * ModuleInitializeScope and then registers shell commands and styles. PostInitialize adds
 * navigation and menu entries by product line, resolves and registers further services, runs the
 * post-initializers, and hooks telemetry to user logon and query timeouts to an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.Extensions.Logging;
using AutoMapper;
using Prism.Commands;
using Prism.Ioc;
using Prism.Modularity;
using Unity;
using Unity.Lifetime;

using Sage.PL.Common.Metadata.API.Interfaces;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Tools;
using Sage.PL.FK.Api.ApplicationLayer.Factories;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.ApplicationLayer.Validators;
using Sage.PL.FK.Api.BusinessLayer.Services;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.DAL.Repositories.Telemetry;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Repositories.Telemetry;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer;
using Sage.PL.FK.Api.ViewLayer.Helpers;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.FK.Api.Module.Mock;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.DynamicDialogs;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.Common.Controls.DynamicDialogs.Common;
using Sage.PL.Common.Controls.DynamicDialogs.Extensions;
using Sage.PL.Common.Application;
using Sage.PL.Common.Application.LifetimeManagement;
using Sage.PL.Common.Wpf.Services;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.BasUpdate;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.CMNLibs.Interfaces;
using Sage.PL.OnlineLicencing.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services;
using Symfonia.Business.Cloud.Interfaces.Services.Permissions;
using Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;
using Lorvomex.Business.Cloud.ViewLayer.Views.KSeF;

namespace Sage.PL.FK.Api.Module
{
    [Module(ModuleName = "FKApiModule", OnDemand = false)]
    [ModuleDependency("CommonModule")]
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// The Unity container shared by every stage. The module both resolves from it and
        /// registers on it directly, instead of going through the Prism registry passed to
        /// RegisterTypes.
        /// </summary>
        private readonly IUnityContainer _container;
        private readonly IShowMessage showMessage;
        private readonly IShellNavigator2 shellNavigator;
        private readonly IDateProvider _dateProvider;
        private ICardIndexFormsNavigator cardIndexFormsNavigator;
        private IEDPEntriesRepository edpEntriesRepository;
        private readonly IPermissionsManager permissionsManager;
        private readonly ILoginService loginService;
        private IBasUpdateSubscription basUpdateSubscription;
        private ICardIndexFeaturesSwitch cardIndexFeaturesSwitch;
        private readonly ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister;
        private readonly IFunctionalitiesService functionalitiesService;
        private readonly IModuleLicenceCodeProvider moduleLicenceCodeProvider;
        private readonly ILicencingManager licencingManager;
        private IMapper _mapper;
        private readonly IApplicationInfo _applicationInfo;
        private readonly ICMNLibsRunParams _cmnLibsRunParams;
        private readonly IInternalNavigationService _internalNavigationService;
        private ISynchronizationContextHelper synchronizationContextHelper;
        /// <summary>
        /// Kept as Lazy so the settings provider is created only when something first reads Value,
        /// not while the module is being constructed.
        /// </summary>
        private readonly Lazy<IAppSettingsProvider> _appSettingsProvider;
        private readonly ILogger _logger;
        /// <summary>
        /// Titles used when registering navigation items in PostInitialize; the chat dialog title
        /// comes from the application info instead.
        /// </summary>
        private static readonly string HIST_ZMIAN_TITLE = "Historia zmian";
        private readonly static string ARCHIWUM_SPRAWDZEN_TITLE = "Archiwum sprawdzeń";
        private readonly static string APPLICATION_MESSAGE_TITLE = "Lorvomex Finanse i Księgowość";
        private CardIndexMenuOperation printOperation;
        private const string _AccountsCorrespondenceViewTitle = "Korespondencja kont 456";
        private const string MarkersTitle = "Nadawanie znaczników JPK̲_KR̲_PD";           // RJ-454: „_” zastąpiono „̲”
        private const string RPDViewTitle = "Rozliczenie Podatku Dochodowego JPK̲_KR̲_PD";// RJ-454: „_” zastąpiono „̲”
        private const string MarkersIconTitle = "Znaczniki JPK__KR__PD";
        private FKBasUpdateHandlers _fKBasUpdateHandlers;
        private Lazy<IAccountsMarkersService> _lazyAccountsMarkersService;
        private IAppBusyUIService _appBusyUIService;
        private bool _isLoading;

        private List<string> executingCommandsUniqueIds = new List<string>();
        private CommandWrapperPluginValueSource commandValueSource_OpenOperations = new CommandWrapperPluginValueSource();
        private CommandWrapperPluginValueSource commandValueSource_OpenRecords = new CommandWrapperPluginValueSource();
        private readonly CommandWrapperPluginValueSource _commandValueSource_OpenOperations = new CommandWrapperPluginValueSource();

        private const int MaxAccountsForAssignPDMarkersOperation = 1000;
        private const string _BalanceArrangementId = "BalanceArrangementId";
        private const string _ProfitAndLossArrangementId = "ProfitAndLossArrangementId";
        private const string _UnitType = "UnitType";
        private const string _ShowOnlyAssignedPositions = "ShowOnlyAssignedPositions";

        private ICardIndexMenuOperationsRegister _cardIndexKSeFMenuOperationsRegister;
        private Lazy<IOperationPermissionCheckerService> _lazyOperationPermissionCheckerServices;
        private Lazy<IKSeFInvoicesImportUIService> _lazyKSeFInvoicesImportUIService;
        private const string _DocumentsWithoutSettlementViewTitle = "Dokumenty bez rozrachunków";
        private IMainDataOperationsService _dataOperationsService;
        private IMainUIMetadataService _mainUIMetadataService;
        private CommandWrapperPluginValueSource commandValueSource_ViewEDetails = new CommandWrapperPluginValueSource();
        private CommandWrapperPluginValueSource commandValueSource_NewDeclaration = new CommandWrapperPluginValueSource();
        private Lazy<IDeclarationsService> _lazyDeclarationsService;
        private Lazy<IDeclarationsUIService> _lazyDeclarationsUIService;
        private ICardIndexMenuOperationsRegister _cardIndexMenuOperationsRegister;
        private IShowMessage _showMessage;
        private DateTime? paymentDate;
        private DateTime? patternDate;
        private const ushort AmountOfInstancesToPreallocate = 1;
        private const ushort MinOfInstances = 1;
        private const ushort MaxOfInstances = 4;
        private IMetadataViewPool _metadataViewPool;

        /// <summary>
        /// All parameters come from the container. The constructor only stores services and
        /// performs registrations; it resolves nothing from the container itself.
        /// </summary>
        public FKApiModule(IUnityContainer container,
                           IModulesContainer modulesContainer,
                           IShowMessage showMessage,
                           IShellNavigator2 shellNavigator,
                           IDateProvider dateProvider,
                           IPermissionsManager permissionsManager,
                           ILoginService loginService,
                           ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister,
                           IFunctionalitiesService functionalitiesService,
                           IModuleLicenceCodeProvider moduleLicenceCodeProvider,
                           ILicencingManager licencingManager,
                           IFluentValidationRegistrationService fluentValidationRegistrationService,
                           IInternalNavigationService internalNavigationService,
                           IApplicationInfo applicationInfo,
                           ICMNLibsRunParams cmnLibsRunParams,
                           Lazy<IAppSettingsProvider> appSettingsProvider,
                           ILogger<FKApiModule> logger)
        {
            _container = container;

            this.showMessage = showMessage;
            this.shellNavigator = shellNavigator;
            _dateProvider = dateProvider;
            this.permissionsManager = permissionsManager;
            this.loginService = loginService;
            this.cardIndexMenuOperationsRegister = cardIndexMenuOperationsRegister;
            this.functionalitiesService = functionalitiesService;
            this.moduleLicenceCodeProvider = moduleLicenceCodeProvider;
            this.licencingManager = licencingManager;
            _appSettingsProvider = appSettingsProvider;
            _internalNavigationService = internalNavigationService;
            _logger = logger;
            _applicationInfo = applicationInfo;
            _cmnLibsRunParams = cmnLibsRunParams;

            // Runs after every injected field above is assigned, so the module object handed to
            // the modules container already holds its services.
            modulesContainer.Register(this);

            // Passes the assembly that contains EDPEntryValidator, so the registration service
            // works on every validator in that assembly, not just that one type.
            fluentValidationRegistrationService
                .RegisterValidatorsFromAssembly(typeof(EDPEntryValidator).Assembly);
            // Static registration: anything using CurrentProgramDateOperator after this point
            // relies on the injected date provider.
            CurrentProgramDateOperator.Register(dateProvider);
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Only these two types are handed to the registrar; the resulting mapper is stored in
            // _mapper for the factories below.
            var typesToRegisterMapping = new[] { typeof(DaneKontrahenta), typeof(TreeListViewHelper) };
            _mapper = AutoMapperRegistrar.Configure(typesToRegisterMapping);
            // The factory lambda reads the _mapper field on each resolve, so every IMapper resolve
            // returns the instance built just above rather than a new one.
            _container.RegisterFactory<IMapper>(c => { return _mapper; });

            // The wrapped delegate also reads _mapper when invoked, so consumers that ask for
            // IFactory<IMapper> get the same mapper as direct IMapper resolves.
            _container.RegisterFactory<IFactory<IMapper>>(c => { return new Factory<IMapper>(() => _mapper); });

            _container.RegisterType<IExportParamsDialogUIService, ExportParamsDialogsUIService>();

            // Called only after the mapper registrations, so anything these two steps register can
            // already resolve IMapper.
            RegisterTypesMetadata(containerRegistry);
            RegisterTypesCloud(containerRegistry);
        }

        /// <summary>
        /// The steps run in a fixed sequence. The ones inside the using block run while the
        /// ModuleInitializeScope exists; it is disposed before command, KSeF menu and style
        /// registration, so those run outside the scope.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            using (new ModuleInitializeScope(this))
            {
                // First in the scope, so the steps after it run on the container as configured
                // here.
                ConfigureContainer();
                SetDevexpressAndEntityFrameworkCompatibility();
                InitializeMetadata();
                // The only step here given explicit arguments: the register and message services
                // injected into the constructor.
                RegisterEDPStuff(cardIndexMenuOperationsRegister, showMessage);
                InitializeDeclarations();
                InitializeAccountingRecords();
                InitializeAccountingTurnovers();
                InitializeAccountingTurnoversPerMonth();
                InitializeAccountsCorrespondenceCardIndexView();
                InitializeDocumentsWithoutSettlementCardIndexView();

                InitializeAccountsMarkers();
                //UWAGA: Te 2 metody są wrażliwe na kolejność !!!
                InitializeAccountsMarkersRPD();

                InitializeAccountingTurnoversLastAnalyticalLevel();
                InitializeFinancialStatements();
                InitializeOpeningTurnovers();
                InitializeCache();
                InitializeCloud();
            }

            // Registered after the scope ends; the shell command stays bound to this module's
            // handlers for its lifetime.
            RegisterCommands();
            RegisterCommandsForKsef();

            // Runs after the KSeF commands are registered on the line above.
            KSeFRegisterMenuOperations();
            
            InitializeStyles();
        }

        /// <summary>
        /// Builds a ResourceDictionary from a pack URI that points into the ViewLayer assembly's
        /// Styles/All.xaml resource and registers it globally, so styles defined there can be used
        /// outside that assembly's own XAML.
        /// </summary>
        private void InitializeStyles()
        {
            var globalResources = new GlobalResourcesManager();
            var styles = new ResourceDictionary() { Source = new Uri("pack://application:,,,/Sage.PL.FK.Api.ViewLayer;component/Styles/All.xaml", UriKind.RelativeOrAbsolute) };

            globalResources.RegisterResourceDictionary(styles);
        }

        /// <summary>
        /// Binds the routed ShowOnlineHelpDialog command to two handlers. WPF calls the CanExecute
        /// one whenever it requeries, so the command's enabled state tracks logon state. The menu
        /// item added in PostInitialize uses this command.
        /// </summary>
        public void RegisterCommands()
        {
            shellNavigator.RegisterCommand(
                ChatUICommands.ShowOnlineHelpDialog,
                (s, e) => this.ShowOnlineHelpDialogExecuted(s, e),
                (s, e) => this.CanShowOnlineHelp(s, e));
        }

        private void CanShowOnlineHelp(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanShowOnlineHelp();
        }
        /// <summary>
        /// Uses the null-conditional call: if loginService is null the comparison with true yields
        /// false, so help is available only when a login service exists and reports a logged-on
        /// user.
        /// </summary>
        private bool CanShowOnlineHelp()
        {
            return loginService?.IsUserLoggedOn() == true;
        }

        /// <summary>
        /// Ignores the sender and event args; every execution of the routed command ends in the
        /// same OnOnlineChat call used by the navigation item in PostInitialize.
        /// </summary>
        private void ShowOnlineHelpDialogExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            OnOnlineChat();
        }

        /// <summary>
        /// The view is passed as a factory, so the container builds KSeFCardIndexView only when the
        /// navigator asks for it. Any exception caught here is reported to the user by message text
        /// instead of propagating to the caller.
        /// </summary>
        private void ShowKsefInvoicesWindowExecuted()
        {
            try
            {
                shellNavigator.ShowViewAsync<KSeFCardIndexView>(() => _container.Resolve<KSeFCardIndexView>(),
                    new FkOpenViewParams { Title = "Faktury KSeF" });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Resolves the dialog provider and application info on the calling thread, then queues the
        /// dialog on the UI dispatcher. The reporter can therefore be invoked from a non-UI thread
        /// and returns at once, because BeginInvoke does not wait.
        /// </summary>
        private void TimeoutReporter(MessageWithHyperLink message)
        {
            var dialogProvider = _container.Resolve<IDynamicDialogProvider>();
            var appInfo = _container.Resolve<IApplicationInfo>();
            // Background priority puts the dialog after pending dispatcher work of higher
            // priority, such as rendering and input, so it appears once the UI is idle.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Title comes from the product name, and the message is shown as an error with a
                // single OK button that is both primary and default.
                dialogProvider.CreateBuilder()
                    .SetTitle(appInfo.ProductNameWithLine)
                    .SetMessage(MessageType.Error, message)
                    .AddButtons(DialogButton.OK.SetPrimary().SetDefault())
                    .CreateDialog()
                    .ShowDialog(true);
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Runs after OnInitialized in this module. It registers navigation entries first, then
        /// resolves services into fields, registers more types, runs the per-feature
        /// post-initializers, and finally hooks telemetry and timeout reporting.
        /// </summary>
        public void PostInitialize()
        {
            // Exactly one interface set is registered. For the Sage50c product line only its
            // interfaces are added; every other line gets the FKF interfaces plus the
            // change-history settings entry below.
            if (_applicationInfo.ProductLine == ProductLine.LorvomexFinanseSage50c)
                RegisterSage50cInterfaces();
            else
            {
                RegisterFKFInterfaces();

                // Each entry pairs a title with a backslash-separated menu path and a command.
                // Order and Style are set on some entries and left at their defaults on others.
                _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                    HIST_ZMIAN_TITLE,
                    @"Ustawienia\Konfiguracja współpracy\",
                    new DelegateCommand(UserOperationsHistorySettingsExecuted))
                { Order = 6 });
            }

            // Registered for every product line, unlike the change-history entry inside the else
            // branch.
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                ARCHIWUM_SPRAWDZEN_TITLE,
                @"Kartoteki\Kontrahenci\",
                new DelegateCommand(ContractorsWhiteListChecksArchiveExecuted)));
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Procedura OSS",
                @"Deklaracje\Zestawienia\",
                new DelegateCommand(OssProcedureExecuted)));
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Różnice kursowe podatkowe do JPK_KR_PD",
                @"Deklaracje\Zestawienia\",
                new DelegateCommand(ExportEdpForJpkKrPdExecuted)));
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Konta &niepodatkowe",
                @"Deklaracje\Ustawienia\",
                new DelegateCommand(ShowNonTaxAccountsExecuted)));
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Parametry deklaracji",
                @"Deklaracje\Ustawienia\",
                new DelegateCommand(ShowDeclarationParametersPopup)));

            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Sprawozdania finansowe",
                @"Raporty\Zestawienia\",
                new DelegateCommand(ShowFinancialStatementsCardIndexViewExecuted))
            { Order = 3 });

            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Obroty na kontach",
                @"Raporty\Konta\",
                new DelegateCommand(ShowAccountingTurnoversCardIndexViewExecuted))
            { Order = 1, Style = "NewListItemWithDistinction" });

            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Zapisy na kontach",
                @"Raporty\Konta\",
                new DelegateCommand(ShowAccountingRecordsCardIndexViewExecuted))
            { Order = 2, Style = "NewListItemWithDistinction" });

            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                " Obroty na kontach - ostatni poziom analityczny",
               @"Raporty\Konta\",
                new DelegateCommand(ShowAccountingTurnoversLastAnalyticalLevelCardIndexViewExecuted))
            { Order = 4 });

            // This entry and the next open the same popup: true is passed for the
            // trade-transactions variant and false for the general one.
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Naliczanie odsetek (transakcje handlowe)",
                @"Ustawienia\Parametry stałe\",
                new DelegateCommand(() => ShowChargingInterestSettingsPopupExecuted(true)))
            { Order = 1 });

            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Naliczanie odsetek",
                @"Ustawienia\Parametry stałe\",
                new DelegateCommand(() => ShowChargingInterestSettingsPopupExecuted(false)))
            { Order = 2 });
            // Its command does nothing when run, and the inactiveListItem style is applied; the
            // entry's text tells the user where the real configuration is done.
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Współpraca z Chmurą Pridavan (konfigurację przeprowadzisz z menu aplikacji „Chmura Pridavan” -> Skonfiguruj Chmurę Pridavan)",
                @"Ustawienia\Konfiguracja współpracy\",
                new DelegateCommand(() => { }))
            { Order = 3, Style = "inactiveListItem" });
            // The handler receives the same title and menu path that the entry is registered with.
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Raporty SQL (nowe)",
                @"Raporty\Własne\",
                new DelegateCommand(() => ShowSQLQueriesExecuted("Raporty SQL (nowe)", @"Raporty\Własne\")))
            { Order = 6, Style = "NewListItemWithDistinction" });

            // Stored in fields so other members of the module can use them after
            // post-initialization.
            edpEntriesRepository = _container.Resolve<IEDPEntriesRepository>();
            basUpdateSubscription = _container.Resolve<IBasUpdateSubscription>();

            cardIndexFormsNavigator = _container.Resolve<ICardIndexFormsNavigator>();
            // Adds CardIndexOpenFormExecuted to the forms navigator's handlers, passing 90 as the
            // second argument.
            cardIndexFormsNavigator.RegisterHandler(CardIndexOpenFormExecuted, 90);

            // Execution is always allowed by the () => true delegate, while visibility comes from
            // OnOnlineChatVisible, so the item is shown only to a logged-on user.
            shellNavigator.AddNavigationItem("WsparcieOnline", "Wsparcie online", OnOnlineChat, () => true, OnOnlineChatVisible, 1101);

            // The help-menu entry is created only when the run parameters allow UI; otherwise only
            // the navigation item above exists. Its Command is the routed command bound in
            // RegisterCommands, so its enabled state follows CanShowOnlineHelp.
            if (_cmnLibsRunParams.UIAllowed)
            {
                var menuItem = new MenuItem
                {
                    Header = "Wsparcie online - czat",
                    Tag = 4M,
                    Command = ChatUICommands.ShowOnlineHelpDialog
                };
                shellNavigator.AddMenuItem("MenuHelp", menuItem);
            }

            synchronizationContextHelper = _container.Resolve<ISynchronizationContextHelper>();

            // ContainerControlledLifetimeManager makes Unity return one shared instance of
            // XFactoryResolverMock for IXFactoryResolver from this container.
            _container.RegisterTypeWithOurPolicy<IXFactoryResolver, XFactoryResolverMock>(new ContainerControlledLifetimeManager());

            // Registrations without a lifetime manager are transient in Unity, so each resolve
            // creates a new instance. They exist only from this point on, so resolves made earlier
            // in startup cannot see them.
            _container.RegisterType<ICopyDocumentToAnotherYearService, CopyDocumentToAnotherYearService>();
            _container.RegisterTypeWithOurPolicy<Sage.PL.App.Interfaces.Transactions.IDbTransactionFactory, Sage.PL.FK.Api.DAL.Transactions.AdoDbContextWrapper>();
            _container.RegisterType<ICopyDocumentToAnotherYearValidationService, CopyDocumentToAnotherYearValidationService>();
            _container.RegisterType<IDocumentDefinitionValidationService, DocumentDefinitionValidationService>();
            _container.RegisterTypeWithOurPolicy<IOneTimeContractorValidationService, OneTimeContractorValidationService>();
            _container.RegisterType<IYearDefinitionValidationService, YearDefinitionValidationService>();
            _container.RegisterType<IFkApiValidationInfoUIService, FkApiValidationInfoUIService>();

            _container.RegisterType<IVatRegisterServiceAndExchangeRateRepository, VatRegisterServiceAndExchangeRateRepository>();
            _container.RegisterType<IDocumentContractorDataRepository, DocumentContractorDataRepository>();
            _container.RegisterType<IOneTimeContractorDataService, OneTimeContractorDataService>();
            _container.RegisterType<IDocumentGroupByRegisterTypeCountRepository, DocumentGroupByRegisterTypeCountRepository>();

            // Called after the registrations above, so these steps and anything they resolve can
            // use the types just added.
            PostInitializeMetadata();
            PostInitializeDeclarations();
            PostInitializeAccountingTurnovers();
            PostInitializeAccountingRecords();
            PostInitializeAccountsCorrespondence();
            PostInitializeDocumentsWithoutSettlement();
            PostInitializeAccountsMarkers();
            PostInitializeAccountingTurnoversLastAnalyticalLevel();
            PostInitializeOpeningTurnovers();
            PostInitializeCache();
            PostInitializeCloud();

            // The mediator is resolved first because the telemetry service registration below
            // takes it as its lifetime manager's argument.
            var mediator = _container.Resolve<TelemetryCacheResetOnLogoff>();
            _container.RegisterType<IFKFTelemetryService, FKFTelemetryService>();
            // Passes the resolved mediator to ExplicitLifetimeManager, tying how
            // FKFTelemetryService instances are kept to that object.
            _container.RegisterTypeWithOurPolicy<IFKFTelemetryService, FKFTelemetryService>(new ExplicitLifetimeManager(mediator));
            _container.RegisterType<ITelemetryTasksRepository, TelemetryTasksRepository>();
            _container.RegisterType<ITelemetryDataRepository, TelemetryDataRepository>();

            // The handler runs on every UserLoggedOn event raised after this subscription, so
            // telemetry is collected and sent once per logon.
            loginService.UserLoggedOn += (s, e) =>
            {
                CollectAndSendTelemetry();
            };

            //Inicjalizacja raportera komunikatów o przerwaniu zapytania
            _container.Resolve<IQueryTimeoutTarget>().RegisterTimeoutReporter(TimeoutReporter);
        }

        /// <summary>
        /// Delegates to CanShowOnlineHelp, so the navigation item's visibility and the menu
        /// command's enabled state use the same logon check.
        /// </summary>
        private bool OnOnlineChatVisible()
        {
            return CanShowOnlineHelp();
        }

        /// <summary>
        /// The page view is tracked before the view opens, so the event is recorded even when
        /// opening fails. The two trailing arguments are passed as empty strings. Any exception is
        /// shown to the user by its message text.
        /// </summary>
        private void ShowFinancialStatementsCardIndexViewExecuted()
        {
            try
            {
                TelemetryTrackPageView(Events.FinancialStatementsView,
                    "Sprawozdania Finansowe - otwarcie", "", "");

                shellNavigator.ShowViewAsync<FinancialStatementsCardIndexView>(() => _container.Resolve<FinancialStatementsCardIndexView>(),
                     new FkOpenViewParams { Title = "Sprawozdania finansowe" });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }
    }
}
