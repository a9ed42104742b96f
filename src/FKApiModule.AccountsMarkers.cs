/*
 * Sets up the JPK_KR_PD account-marker features of the module and opens their views.
 * InitializeAccountsMarkers registers services, repositories, export and plugin types in the Unity
 * container, then fills the lazy marker service and busy-service fields and registers routed
 * commands. PostInitializeAccountsMarkers resolves the data operations service and adds three
 * navigation items under Deklaracje\Ustawienia, two of which call the Show methods below. The
 * marker card index opens only when the current year's JPK_KR_PD settings name a valid unit type;
 * otherwise the user is offered the settings window instead.
 */
using Prism.Commands;
using Prism.Modularity;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Tools;
using Sage.PL.FK.Api.ApplicationLayer.Metadata.Services;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.BusinessLayer.DTO;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Export;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule
        , IPostInitializableModule
    {
        #region Skorowidz jednostek
        /// <summary>
        /// Checks the JPK_KR_PD unit type before opening the marker tree, and shows the parameters
        /// step only the first time a given view instance comes back.
        /// </summary>
        private void ShowAccountsMarkersCardIndexViewExecuted()
        {
            try
            {
                // Reads the settings for the current year id, filtered by module code FKF, into
                // the out variable; the operation result carries only success or error messages.
                var operationResult = _container.Resolve<IMetadataDTOGenericService>()
                    .Read(out JPK_KR_PD_Settings? jpkKrPdSettings, _dateProvider.GetCurrentYearId(), new Dictionary<string, object?>
                    {
                        {  "ModuleCode", "FKF" }
                    });

                // A failed read becomes an exception whose text is the first message, so it
                // reaches the catch below and is shown to the user.
                if (operationResult.IsError)
                    throw new InvalidOperationException(operationResult.Messages.FirstOrDefault()?.Message);

                // The unit type must be non-empty and must match one of the enum member names
                // exactly; the default string comparison is case-sensitive, so a value differing
                // only in letter case is rejected.
                var jpkUnitTypeNames = Enum.GetNames(typeof(JPK_KR_PD_UnitType));
                if (string.IsNullOrEmpty(jpkKrPdSettings?.UnitType.Value) || !jpkUnitTypeNames.Contains(jpkKrPdSettings?.UnitType.Value))
                {
                    // Only a Yes answer opens the settings window; any other answer just leaves.
                    var openJPK_Settings = showMessage.ShowQuestion($"Nadawanie znaczników JPK_KR_PD wymaga wskazania typu jednostki w ustawieniach JPK_KR_PD.{Environment.NewLine}Czy chcesz przejść do okna ustawień JPK_KR_PD?", _applicationInfo.ProductNameWithLine) == Common.Interfaces.MessageResult.Yes;
                    if (openJPK_Settings)
                        ShowJPK_KR_PD_SettingsExecuted();

                    // Both answers return here, so the card index is never shown without a valid
                    // unit type.
                    return;
                }

                var viewTask = ShowAccountsMarkersCardIndexView();
                // Reading Result blocks until navigation has produced the view. Because IsOpened
                // is set right after the parameters step, a later call that gets the same view
                // back skips that step.
                if (viewTask is not null && !viewTask.Result.IsOpened)
                {
                    OpenParametersAccountsMarkersExecuted(viewTask.Result, null);
                    viewTask.Result.IsOpened = true;
                }
            }
            catch (Exception ex)
            {
                // Catches every failure in this method, including the settings read error thrown
                // above.
                showMessage.ShowError(ex.GetMessage(500));
            }
        }

        /// <summary>
        /// Builds a new view and hands it to the navigator with OpenNewIfExists set to false; the
        /// caller receives the task unawaited.
        /// </summary>
        private Task<AccountsMarkersTreeCardIndexView> ShowAccountsMarkersCardIndexView()
        {
            var view = CreateView<AccountsMarkersTreeCardIndexView>();
            return shellNavigator.ShowViewAsync(() => view, new FkOpenViewParams
            {
                OpenNewIfExists = false,
                Title = MarkersTitle
            });
        }
        #endregion

        #region Skorowidz rozliczenia PD

        /// <summary>
        /// Opens the income tax settlement view directly, without the settings check or parameters
        /// step the marker card index needs.
        /// </summary>
        private void ShowAccountsMarkersRPDViewExecuted()
        {
            try
            {
                var view = CreateView<AccountsMarkersRPDView>();
                shellNavigator.ShowViewAsync(() => view, new FkOpenViewParams
                {
                    OpenNewIfExists = false,
                    Title = RPDViewTitle
                });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(500));
            }
        }
        #endregion

        #region Accounts Markers
        private void InitializeAccountsMarkers()
        {
            // Named singleton registration, so only resolutions using this exact name share this
            // instance registry.
            _container.RegisterSingleton<IInstancesRegistry, Sage.PL.FK.Api.ApplicationLayer.Implementations.InstancesRegistry>("AccountsMarkersTreeCardIndexView");
            // Supplies the queryable data source for the card index DTO rows.
            _container.RegisterTypeWithOurPolicy<IUniqueQueryableSource<AccountsMarkersCardIndexDTO>, Sources.AccountsMarkersCardIndexQueryableSource>();
            _container.RegisterType<ITreeListCardIndexExport<AccountsMarkersTreeCardIndexView, AccountsMarkersParameters>, ApplicationLayer.Export.JpkMarkersTreeListCardIndexExport>();
            _container.RegisterType<Common.Interfaces.CardIndex.ICardIndexPlugin<AccountsMarkersTreeRow
                >, AccountsMarkersCardIndexTopPluginViewModel>("AccountsMarkersCardIndexTopPluginViewModel");
            _container.RegisterType<IAccountsMarkersService, AccountsMarkersService>();
            _container.RegisterType<IAccountsMarkersRPDUIService, AccountsMarkersRPDUIService>();
            _container.RegisterType<IAccountsMarkersRPDService, AccountsMarkersRPDService>();
            _container.RegisterType<IAccountsMarkersViewUIService, AccountsMarkersViewUIService>();
            // ContainerControlledLifetimeManager keeps a single view model per container, so every
            // resolution shares its state.
            _container.RegisterType<ViewLayer.ViewModel.AccountsMarkersTreeViewModel>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IAccountsMarkersExtService, AccountsMarkersExtService>();
            _container.RegisterType<IAccountsMarkersExtViewUIService, AccountsMarkersExtViewUIService>();
            // Each generic repository below maps a DTO to its DAL entity through
            // GenericRepositoryWithDtoMapping.
            _container.RegisterType<IGenericRepository<AccountMarkersDTO>, GenericRepositoryWithDtoMapping<AccountMarkersDTO, ZnacznikiKonta>>();
            _container.RegisterType<IGenericRepository<AccountMarkersExtDTO>, GenericRepositoryWithDtoMapping<AccountMarkersExtDTO, ZnacznikiKontaExt>>();
            _container.RegisterType<IGenericRepository<AccountingArrangementDTO>, GenericRepositoryWithDtoMapping<AccountingArrangementDTO, Uklady>>();
            _container.RegisterType<IGenericRepository<AccountMarkersRPDDTO>, GenericRepositoryWithDtoMapping<AccountMarkersRPDDTO, DaneRPD>>();
            _container.RegisterType<IAccountsMarkersTreeCardIndexRepository, AccountsMarkersTreeCardIndexRepository>();
            // Also container-controlled, so the JPK markers repository is shared across all its
            // consumers.
            _container.RegisterTypeWithOurPolicy<IAccountJpkMarkersRepository, AccountJpkMarkersRepository>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IAccountsMarkersRepository, AccountsMarkersRepository>();
            _container.RegisterType<IAccountsMarkersExtRepository, AccountsMarkersExtRepository>();
            // Lazy delays resolving the marker service until Value is first read, by which time
            // all registrations above are in place.
            _lazyAccountsMarkersService = new Lazy<IAccountsMarkersService>(() => _container.Resolve<IAccountsMarkersService>());
            // Resolved immediately, so IAppBusyUIService must already be registered when this
            // method runs.
            _appBusyUIService = _container.Resolve<IAppBusyUIService>();

            // Commands are registered after the types they may resolve.
            RegisterAccountsMarkersRoutedUICommands();
        }

        private void InitializeAccountsMarkersRPD()
        {
            RegisterAccountsMarkersRpdUICommands();
        }

        /// <summary>
        /// Runs at post-initialization, when the main data operations service can be resolved.
        /// </summary>
        private void PostInitializeAccountsMarkers()
        {
            var dataOperationsService = _container.Resolve<IMainDataOperationsService>();
            // Each data operations service is registered with the XPaths of the data it handles.
            dataOperationsService.RegisterDataOperationsService<JPK_KR_PD_SettingsDataOperationsService>(JPK_KR_PD_SettingsDataOperationsService.DataXPaths);
            dataOperationsService.RegisterDataOperationsService<AccountsMarkersParametersDataOperationsUIService>(AccountsMarkersParametersDataOperationsUIService.DataXPaths);
            dataOperationsService.RegisterDataOperationsService<AccountsMarkersRPDParametersDataOperationsUIService>(AccountsMarkersRPDParametersDataOperationsUIService.DataXPaths);
            // The three navigation items share one folder path; each DelegateCommand calls a Show
            // method of this module.
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem("Parametry JPK_KR_PD", "Deklaracje\\Ustawienia\\", new DelegateCommand(ShowJPK_KR_PD_SettingsExecuted)));
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem("Nadawanie znaczników JPK_KR_PD", "Deklaracje\\Ustawienia\\", new DelegateCommand(ShowAccountsMarkersCardIndexViewExecuted)));
            _internalNavigationService.RegisterNavigationItem(new InternalNavigationItem("Rozliczenie Podatku Dochodowego JPK_KR_PD ", "Deklaracje\\Ustawienia\\", new DelegateCommand(ShowAccountsMarkersRPDViewExecuted)));
            _fKBasUpdateHandlers = _container.Resolve<FKBasUpdateHandlers>();
        }
        #endregion
    }
}
