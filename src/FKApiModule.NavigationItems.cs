/*
 * Opens the module's views, dialogs and popups, registers data-access and card-index types in the
 * Unity container, and sends telemetry. A form-name dispatcher sends card-index open requests
 * either to a matching view method or back to the caller with `false`. The view and popup methods
 * mostly resolve their view or service from `_container` on demand and show any exception through
 * `showMessage` instead of letting it propagate. Telemetry helpers swallow or log their own
 * failures so they never break the action that called them. `InitializeAccountingRecords` fills
 * the container for the accounting-records card index; `PostInitializeAccountingRecords` then
 * registers its metadata services.
 */
using Microsoft.Extensions.Logging;
using Prism.Modularity;
using Sage.PL.App.Interfaces.BasUpdate;
using Sage.PL.Common.Application;
using Sage.PL.Common.Business.Interfaces.ChargingInterest;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.Common.Tools;
using Sage.PL.FK.Api.ActiveX.Controls;
using Sage.PL.FK.Api.ApplicationLayer.Implementations;
using Sage.PL.FK.Api.ApplicationLayer.Metadata.Services;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.ITG;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.DAL.Repositories.BillingPlanDal;
using Sage.PL.FK.Api.DAL.Repositories.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Repositories.BillingPlanDal;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Subjects.ViewLayer.Contractors;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Controls;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Sage.PL.FK.Api.Module;

public partial class FKApiModule : IModule, IPostInitializableModule
{
    /// <summary>
    /// Returns `true` when the form name was handled here and `false` otherwise, so unknown names
    /// such as any name not listed below fall through to `default` and return `false`. `true`
    /// converts implicitly to `CardIndexViewOpenResult`.
    /// </summary>
    private CardIndexViewOpenResult CardIndexOpenFormExecuted(OpenEditFormArgs args)
    {
        switch (args.FormName)
        {
            case "EUExportLimits":
                var uiService = _container.Resolve<IEUExportLimitsUIService>();
                uiService.ShowDialog(args.ItemId);
                return true;
            case "EdpEntriesCardIndexView":
                // The feature switch is resolved on first use and kept in the field, so later
                // calls for any of the four card-index names reuse the same instance.
                if (cardIndexFeaturesSwitch == null)
                {
                    cardIndexFeaturesSwitch = _container.Resolve<ICardIndexFeaturesSwitch>();
                }

                // When the new card index is off, this case returns `false` without opening
                // anything. For example, "EdpEntriesCardIndexView" with the switch off gives
                // `false`.
                if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
                {
                    EDPEntriesWithFilterExecuted(args);
                    return true;
                }

                return false;
            case "DeclarationsCardIndexView":
                if (cardIndexFeaturesSwitch == null)
                {
                    cardIndexFeaturesSwitch = _container.Resolve<ICardIndexFeaturesSwitch>();
                }

                if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
                {
                    ShowDeclarationsCardIndexViewExecuted();
                    return true;
                }
                return false;
            case "KSeFCardIndexView":
                if (cardIndexFeaturesSwitch == null)
                {
                    cardIndexFeaturesSwitch = _container.Resolve<ICardIndexFeaturesSwitch>();
                }

                if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
                {
                    ShowKsefInvoicesWindowExecuted();
                    return true;
                }

                return false;
            case "AccountingRecordsCardIndexView":
                if (cardIndexFeaturesSwitch == null)
                {
                    cardIndexFeaturesSwitch = _container.Resolve<ICardIndexFeaturesSwitch>();
                }

                if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
                {
                    ShowAccountingRecordsCardIndexViewExecuted();
                    return true;
                }

                return false;
            case "AccountingTurnoversCardIndexView":
                if (cardIndexFeaturesSwitch == null)
                {
                    cardIndexFeaturesSwitch = _container.Resolve<ICardIndexFeaturesSwitch>();
                }

                if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
                {
                    ShowAccountingTurnoversCardIndexViewExecuted();
                    return true;
                }

                return false;
            case "ContractorAgreements":
                // Reads the contractor from the parameters "Guid" and "Name". The service's own
                // result is cast and returned, so this case can report either outcome.
                var contractorGuid = args.GetParam<Guid>("Guid");
                var name = args.GetParam<string>("Name");
                var contractorsService = _container.Resolve<IContractorsUIService>();
                return (CardIndexViewOpenResult)contractorsService.ShowContractorAgreementsView(contractorGuid, name);
            case "EDetailsView":
                // "DeclarationType" is read as `int` and "DeclarationId" as `string`. The
                // navigator receives them in type-then-id order.
                var declarationId = args.GetParam<string>("DeclarationId");
                var declarationType = args.GetParam<int>("DeclarationType");
                var navigator = _container.Resolve<IFkNavigator>();
                navigator.ViewEDetails(declarationType, declarationId);
                return true;
            case "JPK_KR_PD_Settings":
                ShowJPK_KR_PD_SettingsExecuted();
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Returns the resolved view at once. `OnViewCreated` runs on a thread-pool task that is not
    /// awaited, so it may finish after the caller has started using the view and does not run on
    /// the calling thread.
    /// </summary>
    private T CreateView<T>() where T : Control
    {
        var view = _container.Resolve<T>();
        Task.Run(() => OnViewCreated(view));
        return view;
    }

    private void RegisterFKFInterfaces()
    {
        // `ContainerControlledLifetimeManager` makes the initializer a single instance per
        // container.
        _container.RegisterType<ITGInitializer, ITGInitializer>(new ContainerControlledLifetimeManager());
        _container.RegisterType<IBillBillingPlanRepository, BillBillingPlanRepository>();
        _container.RegisterType<IAccountingDocumentSerializationRepository, AccountingDocumentSerializationRepository>();
    }
    /// <summary>
    /// Maps the same three interfaces as `RegisterFKFInterfaces`, but to implementations from
    /// another data-access namespace. With Unity, a later registration for the same interface
    /// replaces the earlier one, so whichever of the two methods runs last decides the mapping.
    /// </summary>
    private void RegisterSage50cInterfaces()
    {
        _container.RegisterType<Sage.PL.FK.Api.DAL.Sage50.ITG.ITGInitializer, Sage.PL.FK.Api.DAL.Sage50.ITG.ITGInitializer>(new ContainerControlledLifetimeManager());
        _container.RegisterType<IBillBillingPlanRepository, Sage.PL.FK.Api.DAL.Sage50.Repositories.BillingPlanDal.BillBillingPlanRepository>();
        _container.RegisterType<IAccountingDocumentSerializationRepository, Sage.PL.FK.Api.DAL.Sage50.Repositories.AccountingDocumentSerializationRepository>();
    }

    private void ContractorsWhiteListChecksArchiveExecuted()
    {
        try
        {
            // Ensures a UI synchronization context exists before the view is shown. This is the
            // only view method here that does so.
            synchronizationContextHelper.EnsureUISynchronizationContext();

            // The view is created lazily through the factory lambda. The returned task is not
            // awaited, so the `catch` sees only exceptions thrown before `ShowViewAsync` returns.
            shellNavigator.ShowViewAsync<ChecksArchiveMainView>(() => _container.Resolve<ChecksArchiveMainView>(), new FkOpenViewParams
            {
                Title = ARCHIWUM_SPRAWDZEN_TITLE
            });
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.Message);
        }
    }
    private void UserOperationsHistorySettingsExecuted()
    {
        try
        {
            shellNavigator.ShowViewAsync<UserOperationsHistorySettingsView>(() => _container.Resolve<UserOperationsHistorySettingsView>(), new FkOpenViewParams
            {
                Title = UserOperationsHistorySettingsView.Title
            });
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.Message);
        }
    }

    private void ShowPrzeksiegowaniaViewExecuted(object obj)
    {
        try
        {
            // The ActiveX control is built with `new` rather than resolved from the container, so
            // it receives no injected dependencies.
            shellNavigator.ShowViewAsync(() => new AxMxPrzeksiegowaniaControl(), new FkOpenViewParams
            {
                Title = "Przeksięgowania"
            });
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.Message);
        }
    }

    private void OssProcedureExecuted()
    {
        try
        {
            // The telemetry call comes after `ShowDialog`, so no page view is recorded if showing
            // the dialog throws. The `catch` shows the full `ToString` text, including the stack
            // trace, not just the message.
            shellNavigator.ShowDialog(_container.Resolve<OssProcedureView>(),new OpenViewParams{Title="Raport Procedura OSS",WindowLayoutType=App.Interfaces.Enums.WindowLayoutType.Selection });
            TelemetryOssProcedure();
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.ToString());
        }
    }

    private void ExportEdpForJpkKrPdExecuted()
    {
        try
        {
            _container.Resolve<IEDPEntriesExportUIService>().ExportExchangeRateDifferencesForJpkKrPdToPDF();
        }
        catch (Exception e)
        {
            showMessage.ShowError(e.GetMessage());
        }
    }
    private void ShowNonTaxAccountsExecuted()
    {
        try
        {
            _container.Resolve<INonTaxAccountsUIService>().ShowNonTaxAccounts();
        }
        catch (Exception e)
        {
            showMessage.ShowError(e.GetMessage());
        }
    }

    private void ShowDeclarationParametersPopup()
    {
        try
        {
            var popupService = _container.Resolve<IPopupUIService>();

            var dataMetadataService = _container.Resolve<IDataMetadataService>();
            var serviceFactory = _container.Resolve<Common.Metadata.API.Services.IServiceFactory>();

            const string MetadataName = "DeclarationParameters";

            var uiMetadataRepository = _container.Resolve<IUIMetadataRepository>();
            // `ConstructService` returns a general service that is cast to the concrete type. A
            // failed cast lands in the `catch` below and is shown to the user.
            var declarationParametersDataOperationsService = (DeclarationParametersDataOperationsService)serviceFactory.ConstructService(typeof(DeclarationParametersDataOperationsService));
            // Data and UI metadata are both looked up by the same name, "DeclarationParameters".
            // The popup has a fixed 500 by 320 size and offers only OK.
            popupService.Show(new PopupServiceArgs
            {
                DataMetadata = dataMetadataService.GetDataMetadataXml(MetadataName),
                UiMetadata = uiMetadataRepository.GetUIMetadata(MetadataName),
                DataOperationsService = declarationParametersDataOperationsService,
                PossibleButtons = PossibleResults.OK,
            },
            new PopupServicePresentationArgs
            {
                Title = "Parametry deklaracji",
                LayoutType = App.Interfaces.Enums.WindowLayoutType.Popup,
                Width = 500,
                Height = 320,
            });
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.ToString());
        }
    }

    private void ShowChargingInterestSettingsPopupExecuted(bool forCompany)
    {
        try
        {
            var uiService = _container.Resolve<IChargingInterestUIService>();
            // `forCompany` selects both the title and the subject: `true` gives `Company`, `false`
            // gives `Contractor`. Both branches use the popup form for additional settings.
            if (forCompany)
                uiService.ShowChargingInterestSettingsPopup("Naliczanie odsetek (transakcje handlowe)", Common.Business.Interfaces.Settings.Enums.ChargingInterestSubject.Company,
                    Common.Business.Interfaces.Settings.Enums.ShowAdditionalSettings.Popup);
            else
                uiService.ShowChargingInterestSettingsPopup("Naliczanie odsetek", Common.Business.Interfaces.Settings.Enums.ChargingInterestSubject.Contractor,
                    Common.Business.Interfaces.Settings.Enums.ShowAdditionalSettings.Popup);
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.Message);
        }
    }

    private void ShowSQLQueriesExecuted(string windowTitle, string windowPath)
    {
        try
        {
            // Records the page view before the editor starts. This three-argument call passes a
            // limit category ahead of the title and path, so it is a different overload from the
            // two-argument helper below.
            TelemetryTrackPageView(TelemetryParameterLimit.InteroperationWithOtherComponents, windowTitle, windowPath);

            Lorvomex.Reports.SqlQueryEditor.UI.Starter.Start(_container.Resolve<Lorvomex.Reports.SqlQueryEditor.UI.MainFrm>());
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.ToString());
        }
    }

    /// <summary>
    /// Tracks one page view under the `OpenPosition` limit, with the window path as the
    /// "OpenPosition" property. Any failure is only written to `Trace` with the message, the inner
    /// message and the stack, so the caller never sees it.
    /// </summary>
    private void TelemetryTrackPageView(string windowTitle, string windowPath)
    {
        try
        {
            var telemetryLimitedService = _container.Resolve<ITelemetryLimitedService>();
            IDictionary<string, string> properties = new Dictionary<string, string>()
            {
                {"OpenPosition", windowPath},
            };

            telemetryLimitedService.TrackLimitedQuantityPageView(windowTitle, TelemetryParameterLimit.OpenPosition, properties);
        }
        catch (Exception ex)
        {
            Trace.WriteLine("Trace >> " + ex.Message + " " + ex.InnerException?.Message + " " + ex.StackTrace);
        }
    }


    /// <summary>
    /// Uses the unlimited `TrackPageView` with a fixed title and position. Every exception is
    /// discarded.
    /// </summary>
    private void TelemetryOssProcedure()
    {
        try
        {
            ITelemetryLimitedService telemetryService = _container.Resolve<ITelemetryLimitedService>();

            IDictionary<string, string> properties = new Dictionary<string, string>()
                    {
                        {"OpenPosition", "Rejestry/Specjalne" },
                    };
            telemetryService.TrackPageView("Raport Procedura OSS", properties);
        }
        catch (Exception)
        {
            //logować nie krytyczne błędy nie trzeba 
        }
    }

    /// <summary>
    /// Fire-and-forget: the outer task is not awaited. Resolving the configuration, checking
    /// `IsEnabled` and collecting data all happen off the calling thread. Any exception is logged
    /// through `_logger` rather than rethrown.
    /// </summary>
    private void CollectAndSendTelemetry()
    {
        Task.Run(async () =>
        {
            try
            {
                var telemetryConfig = _container.Resolve<ITelemetryServiceParameters>();
                if (telemetryConfig.IsEnabled)
                {
                    var telemetryService = _container.Resolve<IFKFTelemetryService>();
                    // The inner `Task.Run` moves the synchronous collection onto another pool
                    // thread and awaits it. Its exceptions therefore reach the surrounding
                    // `catch`.
                    await Task.Run(() => telemetryService.CollectAndSendTelemetry());
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Błąd wykonania telemetrii.");
            }
        });
    }

    private void ShowCompanyLorvomexCloudConfigurationView()
    {
        try
        {
            shellNavigator.ShowViewAsync<Sage.PL.Company.ViewLayer.Controls.CompanyConfigurationsControl>(() => _container.Resolve<Sage.PL.Company.ViewLayer.Controls.CompanyConfigurationsControl>(), new FkOpenViewParams
            {
                Title = "Współpraca z Chmurą Symfonii"
            });
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.Message);
        }
    }

    /// <summary>
    /// Adds the id only if it is non-empty and not already present, all under a lock on the
    /// collection. For example, `TryAddExecutingUniqueId("A")` returns `true`; a second call
    /// returns `false` until `TryRemoveExecutingUniqueId("A")` succeeds. A null or empty id always
    /// returns `false`.
    /// </summary>
    private bool TryAddExecutingUniqueId(string uniqueId)
    {
        lock (executingCommandsUniqueIds)
        {
            if (!string.IsNullOrEmpty(uniqueId) && !executingCommandsUniqueIds.Contains(uniqueId))
            {
                executingCommandsUniqueIds.Add(uniqueId);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// This is the counterpart to `TryAddExecutingUniqueId` and takes the same lock. It returns
    /// `false` for a null or empty id, or for one that is not present, leaving the set unchanged.
    /// </summary>
    private bool TryRemoveExecutingUniqueId(string uniqueId)
    {
        lock (executingCommandsUniqueIds)
        {
            if (!string.IsNullOrEmpty(uniqueId) && executingCommandsUniqueIds.Contains(uniqueId))
            {
                executingCommandsUniqueIds.Remove(uniqueId);
                return true;
            }
        }
        return false;
    }

    private void InitializeAccountingRecords()
    {
        // The registry is a named singleton keyed by the view's class name. It must be registered
        // before the next line resolves it.
        _container.RegisterSingleton<IInstancesRegistry, InstancesRegistry>(nameof(AccountingRecordsCardIndexView));
        // The registry is resolved once here and injected as a fixed property value. Every
        // `AccountingRecordsCardIndexView` instance therefore shares that one registry.
        _container.RegisterType<AccountingRecordsCardIndexView>(
            new InjectionProperty("InstancesRegistry", _container.Resolve<IInstancesRegistry>(nameof(AccountingRecordsCardIndexView))));
        // The navigator is a single instance per container for this view type.
        _container.RegisterTypeWithOurPolicy<ICardIndexNavigator<AccountingRecordsCardIndexView>, Sage.PL.Common.Application.CardIndexNavigator<AccountingRecordsCardIndexView>>(new ContainerControlledLifetimeManager());
        _container.RegisterTypeWithOurPolicy<IUniqueQueryableSource<AccountingRecordsCardIndexDTO>, AccountingRecordsCardIndexQueryableSource>();
        _container.RegisterType<IAccountingRecordsCardIndexSettingsRepository, AccountingRecordsCardIndexSettingsRepository>();
        _container.RegisterType<IAccountingRecordsCardIndexRepository, AccountingRecordsCardIndexRepository>();
        _container.RegisterType<IAccountingRecordsViewUIService, UIServices.AccountingRecordsViewUIService>();
        _container.RegisterType<IAccountsPlanRepository, AccountsPlanRepository>();
        // The cache wraps a resolved `AccountsMaskValidationService` together with the login
        // service and the update subscription, passed explicitly through `InjectionConstructor`.
        _container.RegisterTypeWithOurPolicy<IAccountsMaskValidationService, Sage.PL.FK.Api.ApplicationLayer.Services.AccountsMaskValidationServiceCache>(new ContainerControlledLifetimeManager(), //Stały cache na czas trwania sesji i zmiany aktualności
            new InjectionConstructor(new ResolvedParameter<AccountsMaskValidationService>(), new ResolvedParameter<Sage.PL.Users.Interfaces.Services.ILoginService>(), new ResolvedParameter<IBasUpdateSubscription>()));
        _container.RegisterType<IAccountingRecordsCardIndexBottomPluginService, AccountingRecordsCardIndexBottomPluginService>();
        _container.RegisterSingleton<ISessionAvailableDokTypesRepository, SessionAvailableDokTypesRepository>();


        // The plugin, menu and command registrations run after the type registrations above, so
        // they can resolve those types.
        AccountingRecordsRegisterCardIndexPlugins();
        AccountingRecordsRegisterMenuOperations();
        AccountingRecordsRegisterRoutedUICommands();
        AccountingRecordsRegisterRoutedUICommandsHandlers();
    }

    /// <summary>
    /// The data-operations service is resolved unconditionally, so a missing registration makes
    /// this call fail. The UI metadata service is used only when the container reports it as
    /// registered; otherwise that step is skipped silently.
    /// </summary>
    public void PostInitializeAccountingRecords()
    {
        _container.Resolve<IMainDataOperationsService>().RegisterDataOperationsService<AccountingRecordParametersDataOperationsUIService>(AccountingRecordParametersDataOperationsUIService.DataXPaths);
        if (_container.ThreadSafeIsRegistered<IMainUIMetadataService>())
        {
            _container.Resolve<IMainUIMetadataService>().RegisterUIMetadataService<UIServices.AccountingRecordsUIService>(UIServices.AccountingRecordsUIService.DataXPaths);
        }
    }
}
