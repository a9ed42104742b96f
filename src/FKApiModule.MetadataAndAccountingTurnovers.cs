/*
 * Part of the module's startup that registers metadata services and builds the
 * accounting-turnovers card index in the Unity/Prism container, plus a clipboard handler for the
 * financial statements card index. The Initialize methods register repositories, view models,
 * query sources, interceptors and command plugins. The PostInitialize methods then resolve the
 * main data-operations, UI-metadata and data-notifications services and attach each metadata
 * service to the XPaths or data names it handles. Post-initialization resolves services from the
 * container, so everything it resolves must already be registered by then. The methods share the
 * _container field, and PostInitializeMetadata also fills the _dataOperationsService and
 * _mainUIMetadataService fields.
 */
using Prism.Ioc;
using Prism.Modularity;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Services;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.DbInterceptors;
using Sage.PL.FK.Api.DAL.Helpers;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module.Providers;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Sage.PL.FK.Api.ViewLayer.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Handler for the copy-to-clipboard routed command of the financial statements card index.
        /// It resolves the view from the container and asks it to copy itself. Any exception, from
        /// resolving or from copying, is caught and shown to the user as an error dialog, so the
        /// command never propagates a failure.
        /// </summary>
        private void CopyToClipboardFinancialStatementsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                FinancialStatementsCardIndexView financialStatementsCardIndexView = _container.Resolve<FinancialStatementsCardIndexView>();
                // The null-conditional call skips the copy when Resolve yields null instead of
                // throwing.
                financialStatementsCardIndexView?.CopyToClipboard();
            }
            catch (Exception exception)
            {
                // The message is a fixed Polish prefix followed by the exception's own message;
                // null is passed as the second argument.
                showMessage.ShowError("Błąd podczas kopiowania do schowka: " + exception.Message, null);
            }
        }

        /// <summary>
        /// Registered as a singleton, so PostInitializeMetadata and any other consumer see one
        /// shared provider. Its GetSupportedDataNames result decides which paths the customization
        /// service is attached to.
        /// </summary>
        private static void RegisterTypesMetadata(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ICustomizationTypesProvider, FKCustomizationTypesProvider>();
        }

        /// <summary>
        /// Does nothing; all metadata wiring for this part happens in PostInitializeMetadata.
        /// </summary>
        private void InitializeMetadata()
        {
        }

        /// <summary>
        /// Each call pairs a service type with the paths or names exposed by that type's static
        /// DataXPaths or DataNames. Only the type is registered here, and the main service handles
        /// creating it. Both main services are resolved without an IsRegistered check, so they must
        /// be registered before this runs.
        /// </summary>
        private void PostInitializeMetadata()
        {
            // Kept in fields rather than locals, unlike the services resolved in
            // PostInitializeAccountingTurnovers.
            _dataOperationsService = _container.Resolve<IMainDataOperationsService>();
            _mainUIMetadataService = _container.Resolve<IMainUIMetadataService>();

            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.DeclarationEventsDataOperationsService>(Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.DeclarationEventsDataOperationsService.DataXPaths);
            _mainUIMetadataService.RegisterUIMetadataService<Sage.PL.FK.Api.ApplicationLayer.Services.DeclarationUIMetadataService>(Sage.PL.FK.Api.ApplicationLayer.Services.DeclarationUIMetadataService.DataXPaths);

            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.DeclarationDataOperationsService>(Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.DeclarationDataOperationsService.DataXPaths);
            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ViewLayer.Metadata.Services.DeclarationDataOperationsUIService>(Sage.PL.FK.Api.ViewLayer.Metadata.Services.DeclarationDataOperationsUIService.DataXPaths);
            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.FKDictionaryDataOperationsService>(Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.FKDictionaryDataOperationsService.DataXPaths);

            _mainUIMetadataService.RegisterUIMetadataService<Sage.PL.FK.Api.ViewLayer.Metadata.Services.DeclarationParametersUIMetadataService>(Sage.PL.FK.Api.ViewLayer.Metadata.Services.DeclarationParametersUIMetadataService.DataXPaths);
            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.DeclarationParametersDataOperationsService>(Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.DeclarationParametersDataOperationsService.DataXPaths);
            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.CIT_ST_DeclarationDataOperationsService>(Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.CIT_ST_DeclarationDataOperationsService.DataXPaths);
            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.CIT_WZ_DeclarationDataOperationsService>(Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.CIT_WZ_DeclarationDataOperationsService.DataXPaths);
            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.CIT8_Section_E_DeclarationDataOperationsService>(Sage.PL.FK.Api.ApplicationLayer.Metadata.Services.CIT8_Section_E_DeclarationDataOperationsService.DataXPaths);

            _dataOperationsService.RegisterDataOperationsService<Sage.PL.FK.Api.ViewLayer.Metadata.Services.AccountNoteDataOperationsUIService>(Sage.PL.FK.Api.ViewLayer.Metadata.Services.AccountNoteDataOperationsUIService.DataXPaths);
            // Each name is joined with the root through XPathExtensions.JoinWithRoot. The third
            // entry, "*Declaration", is passed as written, so how the leading asterisk is matched
            // is up to the data-operations service.
            IEnumerable<string> collection = new List<string> { XPathExtensions.JoinWithRoot("Contractor"), XPathExtensions.JoinWithRoot("ContactPerson"), XPathExtensions.JoinWithRoot("*Declaration") };
            _dataOperationsService.RegisterDataOperationsService<KeyGestureUIDataOperationsService>(collection);

            // Notification plugins are keyed by data names, not by XPaths.
            IDataNotificationsService dataNotificationsService = _container.Resolve<IDataNotificationsService>();
            dataNotificationsService.RegisterDataNotificationsPlugin<FKDictionaryDataNotificationsServicePlugin>(FKDictionaryDataNotificationsServicePlugin.DataNames);
            dataNotificationsService.RegisterDataNotificationsPlugin<WorkParametersNotificationServicePlugin>(WorkParametersNotificationServicePlugin.DataNames);
            // The customization service covers every data name the provider reports, each joined
            // with the root. The LINQ Select is deferred, so the join runs only when the sequence
            // is enumerated. If the provider reports no names, the service is still registered,
            // but with an empty path list.
            IEnumerable<string> supportedDataNames = _container.Resolve<ICustomizationTypesProvider>().GetSupportedDataNames().Select((string x) => XPathExtensions.JoinWithRoot(x));
            _dataOperationsService.RegisterDataOperationsService<CustomizationUIDataOperationsService>(supportedDataNames);
        }

        /// <summary>
        /// Registers the tree and flat accounting-turnovers card indexes, then their plugins,
        /// commands and command handlers in that order. Within the method, the named registry
        /// registration must precede the line that resolves it.
        /// </summary>
        private void InitializeAccountingTurnovers()
        {
            // Named singleton registry for the tree view, distinct from the one registered below
            // for the flat card index view.
            _container.RegisterSingleton<IInstancesRegistry, Sage.PL.FK.Api.ApplicationLayer.Implementations.InstancesRegistry>("AccountingTurnoversTreeCardIndexView");
            // The registry is resolved once, at registration time, and injected as a value into
            // the view's InstancesRegistry property. Every tree view resolved later therefore
            // receives that same instance. Moving this line above the registration would make the
            // resolve fail or return a different registry.
            _container.RegisterType<AccountingTurnoversTreeCardIndexView>(new InjectionProperty("InstancesRegistry", _container.Resolve<IInstancesRegistry>("AccountingTurnoversTreeCardIndexView")));
            _container.RegisterType<Sage.PL.FK.Api.Interfaces.Repositories.IAccountingTurnoversTreeCardIndexRepository, Sage.PL.FK.Api.DAL.Repositories.AccountingTurnoversTreeCardIndexRepository>();
            _container.RegisterType<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IAccountingTurnoversTreeViewModel, Sage.PL.FK.Api.ViewLayer.ViewModel.AccountingTurnoversTreeViewModel>();
            // Export is registered for the closed generic pairing the tree view with
            // AccountingTurnoverParameters, so only that exact interface resolves to it.
            _container.RegisterType<Sage.PL.FK.Api.Interfaces.Export.ITreeListCardIndexExport<AccountingTurnoversTreeCardIndexView, Sage.PL.FK.Api.Interfaces.Metadata.DTO.AccountingTurnoverParameters>, Sage.PL.FK.Api.ApplicationLayer.Export.AccountingTurnoversTreeListCardIndexExport>();
            // Second named registry. It is not resolved here, so whoever asks for the
            // "AccountingTurnoversCardIndexView" name gets this singleton.
            _container.RegisterSingleton<IInstancesRegistry, Sage.PL.FK.Api.ApplicationLayer.Implementations.InstancesRegistry>("AccountingTurnoversCardIndexView");
            _container.RegisterTypeWithOurPolicy<IAccountingTurnoverFunctionParameters, AccountingTurnoverFunctionParameters>();
            // One query source class backs both the unique and the card-index queryable
            // interfaces.
            _container.RegisterTypeWithOurPolicy<IUniqueQueryableSource<AccountingTurnoversCardIndexDTO>, AccountingTurnoversCardIndexQueryableSource>();
            _container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<AccountingTurnoversCardIndexDTO>, AccountingTurnoversCardIndexQueryableSource>();
            // Static initialization of the query interceptor. It runs each time this method runs,
            // alongside the query source registrations above.
            AccountingCardIndexQueryInterceptor.Initialize();
            _container.RegisterType<IAccountingTurnoversCardIndexRepository, AccountingTurnoversCardIndexRepository>();
            _container.RegisterType<IAccountingTurnoversViewUIService, AccountingTurnoversViewUIService>();
            AccountingTurnoversRegisterCardIndexPlugins();
            AccountingTurnoversRegisterRoutedUICommands();
            AccountingTurnoversRegisterRoutedUICommandsHandlers();
        }

        /// <summary>
        /// The data-operations service is resolved unconditionally, while the UI-metadata services
        /// are attached only when IMainUIMetadataService is registered. Without it, the two
        /// turnover UI services are skipped without error.
        /// </summary>
        private void PostInitializeAccountingTurnovers()
        {
            IMainDataOperationsService dataOperationsService = _container.Resolve<IMainDataOperationsService>();
            dataOperationsService.RegisterDataOperationsService<AccountingTurnoverParametersDataOperationsUIService>(AccountingTurnoverParametersDataOperationsUIService.DataXPaths);
            if (_container.ThreadSafeIsRegistered<IMainUIMetadataService>())
            {
                IMainUIMetadataService uiMetadataService = _container.Resolve<IMainUIMetadataService>();
                uiMetadataService.RegisterUIMetadataService<AccountingTurnoversUIService>(AccountingTurnoversUIService.DataXPaths);
                uiMetadataService.RegisterUIMetadataService<AccountingTurnoversPerMonthUIService>(AccountingTurnoversPerMonthUIService.DataXPaths);
            }
        }

        /// <summary>
        /// Registers the turnovers commands for AccountingTurnoversTreeRow. Each call supplies a
        /// label, an icon key, a routed command, two flag lambdas and an optional key gesture. The
        /// first six entries pass (true, false) and carry icons. All later entries pass (false,
        /// true) with no icon, so their order here is the order in which that second group is
        /// registered.
        /// </summary>
        private void AccountingTurnoversRegisterRoutedUICommands()
        {
            // AppendLine adds a line break and Trim removes it again, so the tooltip ends up as
            // the resource text without surrounding whitespace. For example, "Text" becomes
            // "Text\r\n" and then "Text".
            StringBuilder stringBuilder = new StringBuilder();
            CommandWrapperPluginValueSource commandWrapperPluginValueSource = new CommandWrapperPluginValueSource
            {
                Tooltip = stringBuilder.AppendLine(Properties.Resources.PrzejdzDoOknaZapisow).ToString().Trim()
            };
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Parametry", "ParametersIcon", AccountingTurnoversUICommands.OpenParametersAccountingTurnovers, () => true, () => false, new KeyGesture(Key.E, ModifierKeys.Alt));
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Odśwież", "RefreshIcon2", AccountingTurnoversUICommands.Refresh, () => true, () => false, new KeyGesture(Key.F5, ModifierKeys.None));
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Wydruk", "PrintAsPdfIcon2", AccountingTurnoversUICommands.PrintAccountingTurnovers, () => true, () => false);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Eksport do Excela", "ExcelIcon", AccountingTurnoversUICommands.ExportToExcelAccountingTurnovers, () => true, () => false);
            // An empty label with a separator icon and the vertical separator command splits the
            // first group.
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>(string.Empty, "SeparatorIcon", AccountingTurnoversUICommands.SeparatorVertical, () => true, () => false);
            // The only command registered with a value source, which carries the tooltip built
            // above.
            _container.RegisterCommandPluginWithValueSource<AccountingTurnoversTreeRow>("Zapisy", "AccountingRecordsIcon", AccountingTurnoversUICommands.OpenAccountingRecordsFromTurnovers, () => true, () => false, commandWrapperPluginValueSource, new KeyGesture(Key.P, ModifierKeys.Alt));
            // Named registration of the top plugin view model, so it can sit alongside other
            // ICardIndexPlugin registrations for the same row type.
            _container.RegisterType<ICardIndexPlugin<AccountingTurnoversTreeRow>, AccountingTurnoversCardIndexTopPluginViewModel>("AccountingTurnoversCardIndexTopPluginViewModel");
            // ContainerControlledLifetimeManager makes the filter manager a single instance per
            // container, shared by everything that resolves it.
            _container.RegisterType<IAccountingTurnoversCardIndexFilterManager, AccountingTurnoversCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            // The third KeyGesture argument is the display string, here "Enter". The arrow
            // gestures below similarly show "Ctrl+↓" and "Ctrl+↑".
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Obroty miesięcznie", string.Empty, AccountingTurnoversUICommands.OpenAccountingTurnoversPerMonth, () => false, () => true, new KeyGesture(Key.Return, ModifierKeys.None, "Enter"));
            // Each horizontal separator gets its own name (1 to 4), although all of them use the
            // same SeparatorHorizontal command.
            _container.RegisterCommandPluginSeparator<AccountingTurnoversTreeRow>("SeparatorHorizontal1", "-", string.Empty, AccountingTurnoversUICommands.SeparatorHorizontal, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń do końca (bez Kontrahentów)", string.Empty, AccountingTurnoversUICommands.ExpandAll, () => false, () => true, new KeyGesture(Key.Down, ModifierKeys.Control, "Ctrl+↓"));
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń do kartotek i słowników", string.Empty, AccountingTurnoversUICommands.ExpandToCards, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń analityki", string.Empty, AccountingTurnoversUICommands.ExpandAnalytics, () => false, () => true);
            // Expand-analytics levels 1 to 5 are registered one by one, each bound to its own
            // command.
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń analityki~/!Do 1 poziomu", string.Empty, AccountingTurnoversUICommands.ExpandAnalytics1Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń analityki~/!Do 2 poziomu", string.Empty, AccountingTurnoversUICommands.ExpandAnalytics2Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń analityki~/!Do 3 poziomu", string.Empty, AccountingTurnoversUICommands.ExpandAnalytics3Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń analityki~/!Do 4 poziomu", string.Empty, AccountingTurnoversUICommands.ExpandAnalytics4Level, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Rozwiń analityki~/!Do 5 poziomu", string.Empty, AccountingTurnoversUICommands.ExpandAnalytics5Level, () => false, () => true);
            _container.RegisterCommandPluginSeparator<AccountingTurnoversTreeRow>("SeparatorHorizontal2", "-", string.Empty, AccountingTurnoversUICommands.SeparatorHorizontal, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Zwiń wszystkie konta do syntetyk", string.Empty, AccountingTurnoversUICommands.CollapseAll, () => false, () => true, new KeyGesture(Key.Up, ModifierKeys.Control, "Ctrl+↑"));
            _container.RegisterCommandPluginSeparator<AccountingTurnoversTreeRow>("SeparatorHorizontal3", "-", string.Empty, AccountingTurnoversUICommands.SeparatorHorizontal, () => false, () => true);
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Zaznacz wszystko  ", string.Empty, AccountingTurnoversUICommands.SelectAll, () => false, () => true, new KeyGesture(Key.A, ModifierKeys.Control));
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Odznacz wszystko  ", string.Empty, AccountingTurnoversUICommands.UnselectAll, () => false, () => true, new KeyGesture(Key.O, ModifierKeys.Control));
            _container.RegisterCommandPluginSeparator<AccountingTurnoversTreeRow>("SeparatorHorizontal4", "-", string.Empty, AccountingTurnoversUICommands.SeparatorHorizontal, () => false, () => true);
            // Ctrl+C is bound to the turnovers CopyToClipboard command.
            _container.RegisterCommandPlugin<AccountingTurnoversTreeRow>("Kopiuj do schowka ", string.Empty, AccountingTurnoversUICommands.CopyToClipboard, () => false, () => true, new KeyGesture(Key.C, ModifierKeys.Control));
        }
    }
}
