/*
 * Part of the module class that opens the online support chat window, tracks which card-index
 * print operation applies to the current view or command, registers the module's services with the
 * Unity container and points the Entity Framework compatibility helper at the function types. The
 * chat path runs from OnOnlineChat through GetOnlineSupportChatUrl to GetChatBaseUrl.
 * GetOnlineSupportChatUrl reads the licence manager and resolves a target-info provider from
 * _container at call time. OnViewCreated and FindPrintOperation both read the card-index menu
 * register and return the same print menu item for the same card index. OnViewCreated stores that
 * item in the shared printOperation field, while FindPrintOperation hands it back to its caller.
 */
using System;
using System.Configuration;
using System.Windows.Controls;
using System.Windows.Input;

using Prism.Modularity;

using Unity;
using Unity.Lifetime;

using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Common.Application;
using Sage.PL.Common.Business.Interfaces.Metadata.Repositories;
using Sage.PL.Common.Business.Interfaces.Settings.Repositories;
using Sage.PL.Common.Controls.Helpers;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.UserSettings;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.SQL.DAL.DynamicDataAccess;
using Sage.PL.Company.ViewLayer.Controls;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Interfaces;
using Sage.PL.FK.Api.ApplicationLayer.Declarations.Services;
using Sage.PL.FK.Api.ApplicationLayer.Implementations;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.DAL.Repositories.BillingPlanDal;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Repositories.Contractors;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Reports;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Reports;
using Sage.PL.FK.Api.ViewLayer.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.JPK.ApplicationLayer.Interface;
using Sage.PL.JPK.Infrastructure.SQL.Repositories;
using Sage.PL.JPK.ViewLayer.Services;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.OnlineLicencing.Interfaces;
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
using Lorvomex.Reports.SqlQueryEditor.UI;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Opens the support chat as a floating window titled "Wsparcie online" and then loads the
        /// chat address into it.
        /// </summary>
        private void OnOnlineChat()
        {
            try
            {
                // A fresh content view is created on each call, so every invocation asks the
                // navigator to show a separate view instance.
                var chatView = new ShowWebContent();

                shellNavigator.ShowWindow(chatView, new OpenViewParams
                {
                    Title = "Wsparcie online",
                    WindowLayoutType = WindowLayoutType.FloatingChatWindow
                });

                // The URL is built and set only after the window has been shown. If building it
                // throws, for example because the licence lookup fails, the window is already open
                // when the error message appears.
                chatView.SetUrl(GetOnlineSupportChatUrl());
            }
            catch (Exception ex)
            {
                // Every exception from creating, showing or addressing the view ends here and is
                // shown as a plain error message; none is rethrown.
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Points printOperation at the toolbar print item of the card index matching the created
        /// view's type. Three view types are handled: EDP entries, accounting records and
        /// accounting turnovers. A view of any other type returns without touching printOperation,
        /// so the field keeps whatever the last matching view set.
        /// </summary>
        private void OnViewCreated(Control view)
        {
            if (view is EDPEntriesCardIndexView)
            {
                // The card-index name given to the context menu must match the name passed to
                // GetSpecificMenuItem below, and the print item is found under the
                // "Toolbar~/!Print" path in that menu.
                var cardIndexContextMenu = new CardIndexContextMenu(cardIndexMenuOperationsRegister, "Wpisy EDP");

                printOperation = cardIndexContextMenu.GetSpecificMenuItem("Wpisy EDP", "Toolbar~/!Print");

                return;
            }

            if (view is AccountingRecordsCardIndexView)
            {
                var cardIndexContextMenu = new CardIndexContextMenu(cardIndexMenuOperationsRegister, "Zapisy na kontach");

                printOperation = cardIndexContextMenu.GetSpecificMenuItem("Zapisy na kontach", "Toolbar~/!Print");

                return;
            }

            if (view is AccountingTurnoversCardIndexView)
            {
                var cardIndexContextMenu = new CardIndexContextMenu(cardIndexMenuOperationsRegister, "Obroty na kontach");

                printOperation = cardIndexContextMenu.GetSpecificMenuItem("Obroty na kontach", "Toolbar~/!Print");

                return;
            }
        }

        /// <summary>
        /// Maps a print command to the toolbar print item of its card index, using the same names
        /// and menu path as OnViewCreated. RoutedUICommand does not overload ==, so each test
        /// compares references against the shared static command instances. Any other command gives
        /// null, which callers must handle.
        /// </summary>
        private CardIndexMenuOperation FindPrintOperation(RoutedUICommand command)
        {
            if (command == AccountingRecordsUICommands.PrintAccountingRecords)
            {
                var cardIndexContextMenu = new CardIndexContextMenu(cardIndexMenuOperationsRegister, "Zapisy na kontach");

                return cardIndexContextMenu.GetSpecificMenuItem("Zapisy na kontach", "Toolbar~/!Print");
            }

            if (command == AccountingTurnoversUICommands.PrintAccountingTurnovers)
            {
                var cardIndexContextMenu = new CardIndexContextMenu(cardIndexMenuOperationsRegister, "Obroty na kontach");

                return cardIndexContextMenu.GetSpecificMenuItem("Obroty na kontach", "Toolbar~/!Print");
            }

            if (command == EDPEntriesUICommands.PrintRecords)
            {
                var cardIndexContextMenu = new CardIndexContextMenu(cardIndexMenuOperationsRegister, "Wpisy EDP");

                return cardIndexContextMenu.GetSpecificMenuItem("Wpisy EDP", "Toolbar~/!Print");
            }

            return null;
        }

        /// <summary>
        /// Builds the chat address from the configured base URL plus two query parameters. For a
        /// base "B", licence number "123" and no target info, the result is
        /// "B?serial=123&amp;targetId=". The base is therefore expected to carry no query string of
        /// its own.
        /// </summary>
        private string GetOnlineSupportChatUrl()
        {
            // The licence is looked up by the code this module's licence-code provider reports,
            // and only its LicenceNumber is sent.
            var licenceNumber = licencingManager.GetModuleLicence(moduleLicenceCodeProvider.ModuleLicenceCode).LicenceNumber;
            // The provider is resolved from the container at each call rather than held in a
            // field, so it must be registered by the time the chat is opened.
            var targetInfoProvider = _container.Resolve<ITargetInfoProvider>();
            // A missing target info or a null TargetId both become an empty string, so the
            // targetId parameter is always present in the URL, even when it is blank.
            var targetId = targetInfoProvider.GetTargetInfo()?.TargetId ?? string.Empty;
            var baseUrl = GetChatBaseUrl();

            return $"{baseUrl}?serial={licenceNumber}&targetId={targetId}";
        }

        /// <summary>
        /// Returns the chat base URL, preferring the ChatAI_BaseUrl application setting over the
        /// built-in address.
        /// </summary>
        private static string GetChatBaseUrl()
        {
            var configValue = ConfigurationManager.AppSettings["ChatAI_BaseUrl"];
            // Only a missing or empty setting falls back to the default. A value made only of
            // spaces counts as set and is returned unchanged.
            if (!string.IsNullOrEmpty(configValue))
                return configValue;

            return "https://chat.example/ipm/Widget-czat-FK.html";
        }

        /// <summary>
        /// Registers the module's repositories, services and UI services in Unity. Registrations
        /// without a lifetime manager are transient, so each resolve builds a new instance. Those
        /// given a ContainerControlledLifetimeManager share one instance for the life of the
        /// container. A later registration of the same interface without a name replaces an earlier
        /// one.
        /// </summary>
        private void ConfigureContainer()
        {
            // The user-settings root is a single shared instance, so every consumer sees the same
            // settings object.
            _container.RegisterType<IApplicationRootUserSettings, FkApplicationRootUserSettings>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IDynamicCurrencyRateRepository, DynamicCurrencyRateRepository>();
            _container.RegisterType<IDynamicQueryGenerator, DynamicQueryGenerator>();
            _container.RegisterType<IDynamicTypeBuilder, DynamicTypeBuilder>();

            // Open generic registration: any closed IGenericRepository<T> resolves to
            // GenericRepository<T> for that same T.
            _container.RegisterType(typeof(IGenericRepository<>), typeof(GenericRepository<>));

            //Contractors
            _container.RegisterType<ICityRepository, CityRepository>();
            _container.RegisterType<ICountryRepository, CountryRepository>();
            _container.RegisterType<IProvinceRepository, ProvinceRepository>();
            _container.RegisterType<IContractorRepository, ContractorRepository>();

            _container.RegisterType<IABCDTypeRepository, ABCDTypeRepository>();
            _container.RegisterType<IMarkerRepository, MarkerRepository>();
            _container.RegisterType<IPeriodRepository, PeriodRepository>();
            _container.RegisterType<IVatRegisterDefinitionRepository, VatRegisterDefinitionRepository>();

            _container.RegisterType<IVatRateRepository, VatRateRepository>();

            _container.RegisterType<IDocumentRepository, DocumentRepository>();

            _container.RegisterType<IDocumentFeatureRepository, DocumentFeatureRepository>();

            _container.RegisterType<IVatRegisterRepository, VatRegisterRepository>();

            _container.RegisterType<IVatSettlementSettingRepository, VatSettlementSettingRepository>();
            _container.RegisterType<IDocumentDefinitionRepository, DocumentDefinitionRepository>();

            _container.RegisterType<IOneTimeContractorRepository, OneTimeContractorRepository>();

            _container.RegisterType<IFilterParametersOrTaxRateAndThresholdDataRepository, FilterParametersOrTaxRateAndThresholdDataRepository>();

            _container.RegisterType<ICurrencyRateRepository, CurrencyRateRepository>();
            _container.RegisterType<ICurrencyRepository, CurrencyRepository>();

            _container.RegisterType<IAccountingRecordsRepository, AccountingRecordsRepository>();
            
            _container.RegisterType<IAccountingRecordsRepositoryNote, AccountingRecordsRepositoryNote>();

            // Singleton, so every card index reads the same feature switch.
            _container.RegisterType<ICardIndexFeaturesSwitch, FKFCardIndexFeaturesSwitch>(new ContainerControlledLifetimeManager());

            _container.RegisterType<Sage.PL.Common.Interfaces.UserOperationsHistory.IUserOperationsHistoryObjectDetailsUIService, Sage.PL.FK.Api.ViewLayer.Services.UserOperationsHistoryDetailsUIService>();

            _container.RegisterType<IWhiteListAccountsVerificationUIService, WhiteListAccountsVerificationUIService>();

            _container.RegisterType<Sage.PL.FK.Api.Interfaces.Providers.IRepSummaryBankTransferHelper, Sage.PL.FK.Api.ViewLayer.Helpers.RepSummaryBankTransferHelper>();

            _container.RegisterType<Sage.PL.App.Interfaces.BasUpdate.IBasUpdateHelper, Sage.PL.App.Interfaces.BasUpdate.BasUpdateHelper>();

            _container.RegisterType<IEUExportLimitsUIService, EUExportLimitsUIService>();

            // These go through RegisterTypeWithOurPolicy rather than a plain RegisterType; the lifetime
            // manager, where given, is passed on to it.
            _container.RegisterTypeWithOurPolicy<IContractorsUIService, ContractorsUIService>();

            _container.RegisterTypeWithOurPolicy<ITaxPayerSettingsRepository, TaxPayerSettingsRepository>();

            // These policy registrations keep singleton lifetime by passing the manager on, while
            // the two calls above them take the default lifetime.
            _container.RegisterTypeWithOurPolicy<IDefaultContractorParameters, FkDefaultContractorParameters>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IParametersRepository, FkMetadataParametersRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterTypeWithOurPolicy<IWorkParametersRepository, WorkParametersRepository>(new ContainerControlledLifetimeManager());
            _container.RegisterTypeWithOurPolicy<IFkIntegrationSettingsRepository, FkIntegrationSettingsRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IBillingPlanAccountsRepository, BillingPlanAccountsRepository>();

            // The declaration repositories and fill-out service are singletons, so any state they
            // hold is shared across the whole module.
            _container.RegisterType<IDeclarationPatternsRepository, DeclarationPatternsRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IDeclarationDataRepository, DeclarationDataRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IDeclarationsFillOutService, DeclarationsFillOutService>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IDeclarationRepository, DeclarationsRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IVAT_UEDeclarationRepository, VAT_UEDeclarationRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterType<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IAccountNoteNoteUIService, Sage.PL.FK.Api.Module.UIServices.AccountNoteUIService>();

            _container.RegisterType<IJpkSubjectRepository, JpkSubjectRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IJpkParametersUIService, JpkParametersUIService>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IFKDictionaryElementsService, FKDictionaryElementsService>(new ContainerControlledLifetimeManager());

            _container.RegisterType<IOSSProcedureRepository, OSSProcedureRepository>();

            _container.RegisterType<IOSSProcedureDataService, OSSProcedureDataService>();

            _container.RegisterType<IOssProcedureUIService, OssProcedureUIService>();

            _container.RegisterType<INoteUIService, NoteUIService>();

            _container.RegisterType<IECBCurrencyRatesRepository, ECBCurrencyRatesRepository>();

            _container.RegisterType<INonTaxAccountsUIService, NonTaxAccountsUIService>();
            _container.RegisterType<INonTaxAccountsRepository, NonTaxAccountsRepository>();

            _container.RegisterType<INonTaxAccountsReport<NonTaxAccountsParamsViewModel>, NonTaxAccountsReport>();
            _container.RegisterType<Sage.PL.FK.Api.Interfaces.Services.INonTaxAccountsSettingsService, Sage.PL.FK.Api.ApplicationLayer.Services.NonTaxAccountsSettingsService>();

            _container.RegisterType<Sage.PL.FK.Api.Interfaces.Services.IEDPEntriesFromAccountingRecordsService, Sage.PL.FK.Api.ApplicationLayer.Services.EDPEntriesFromAccountingRecordsService>();
            _container.RegisterType<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IEDPEntriesSetCategoryUIService, Sage.PL.FK.Api.Module.UIServices.EDPEntriesSetCategoryUIService>();

            _container.RegisterType<Sage.PL.FK.Api.Interfaces.Helpers.IAccountToStringHelper, Sage.PL.FK.Api.ApplicationLayer.Helpers.AccountToStringHelper>();

            _container.RegisterType<IPickXmlFileDialogUIService, PickXmlFileDialogUIService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IWorkParametersService, WorkParametersService>(new ContainerControlledLifetimeManager());

            _container.RegisterType<Sage.PL.FK.Api.ViewLayer.Interfaces.Reports.IAdvancePaymentReport, Sage.PL.FK.Api.ViewLayer.Reports.AdvancePaymentReport>();

            _container.RegisterType<IPdfReportLayout, PdfReportLayout>();

            _container.RegisterType<IQuarterOfTheYearService, QuarterOfTheYearService>();

            // This fully qualified currency-rate interface is a separate type from the
            // ICurrencyRateRepository registered earlier. Both registrations stand, and this one
            // is served as a single shared instance.
            _container.RegisterType<Sage.PL.Common.Business.Interfaces.CurrencyRate.Repositories.ICurrencyRateRepository, CurrencyRateRepositoryAdapter>(
                new ContainerControlledLifetimeManager());

            _container.RegisterType<IConnectionContainer, Lorvomex.Reports.SqlQueryEditor.DAL.ConnectionContainer>();
            _container.RegisterType<IReportRepository, Lorvomex.Reports.SqlQueryEditor.Implementations.ReportRepository>();
            _container.RegisterType<IReportVisualisation, Lorvomex.Reports.SqlQueryEditor.Implementations.ReportVisualisation>();
            // MainFrm is registered as a concrete type with no interface, so it is resolved by its
            // own type.
            _container.RegisterType(typeof(MainFrm));

            _container.RegisterType<PL.FK.Api.Interfaces.Services.IAccountingDocumentExportImportService, AccountingDocumentExportImportService>();

            _container.RegisterType<PL.Users.Interfaces.Services.ILogoutService, PL.FK.Api.ViewLayer.Services.LogoutService>();

            _container.RegisterType<PL.Common.Business.Interfaces.TaxOffices.Repositories.ITaxOfficesRepository, Sage.PL.FK.Api.DAL.Repositories.TaxOfficesRepository>();

            _container.RegisterType<PL.Common.Business.Interfaces.ContactPerson.IContactsDocumentUseRepository, Sage.PL.FK.Api.DAL.Repositories.ContactsDocumentUseRepository>(new ContainerControlledLifetimeManager());

            _container.RegisterType<PL.Common.Business.Interfaces.ContactPersons.IContactPersonsOptions, FKContactPersonsOptions>();

            // A named registration: only a resolve that asks for "ContractorsBaseQueryableSource"
            // gets this source. An unnamed resolve of IServerModeQueryableSource does not use it.
            _container.RegisterType<IServerModeQueryableSource, Sage.PL.Forte.Subjects.DAL.Sources.ContractorBaseQueryableSource>("ContractorsBaseQueryableSource");

        }

        /// <summary>
        /// Assigns static properties on the compatibility helper, so the function types chosen here
        /// apply process-wide to every user of that helper, not just to this module.
        /// </summary>
        private static void SetDevexpressAndEntityFrameworkCompatibility()
        {
            // Both types come from the common Entity Framework function-type provider, so the
            // helper uses the same DbFunctions and SqlFunctions types as the rest of the data
            // layer.
            EntityFrameworkCompatibilityHelper.EntityFunctionsType = Sage.PL.Common.SQL.DAL.EntityFrameworkFunctionsTypesProvider.DbFunctionsType;
            EntityFrameworkCompatibilityHelper.SqlFunctionsType = Sage.PL.Common.SQL.DAL.EntityFrameworkFunctionsTypesProvider.SqlFunctionsType;
        }
    }
}
