/*
 * Handles card-index commands for balance and profit-and-loss arrangements and tax-marker views,
 * sends telemetry, and sets up importing cloud (KSeF) invoices into the buffer. RegisterTypesCloud
 * fills the container. InitializeCloud then creates lazy accessors and resolves the menu register.
 * KSeFRegisterMenuOperations needs that register, so it must run after InitializeCloud, as must
 * any import that reads the lazy import service. RegisterCommandsForKsef and PostInitializeCloud
 * bind shell commands and plugins to the handlers below. Most handlers catch exceptions and show
 * them through the message service instead of letting them escape the UI command.
 */
namespace Sage.PL.FK.Api.Module
{
    using DevExpress.Data.Async.Helpers;
    using global::Symfonia.Business.Cloud.Interfaces.Repositories;
    using global::Symfonia.Business.Cloud.Interfaces.Services;
    using global::Symfonia.Business.Cloud.Interfaces.Services.Permissions;
    using global::Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;
    using global::Symfonia.PL.Common.eArchive.API.Interfaces;
    using global::Symfonia.PL.Common.eArchive.DTO;
    using Microsoft.Extensions.Logging;
    using Prism.Commands;
    using Prism.Ioc;
    using Prism.Modularity;
    using Sage.PL.Common.Application;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Interfaces.CardIndex;
    using Sage.PL.Common.Module.Helpers;
    using Sage.PL.Common.Tools;
    using Sage.PL.Company.ViewLayer;
    using Sage.PL.CommonDocuments.Client;
    using Sage.PL.DocumentsSystem.Services;
    using Sage.PL.DocumentsSystem.UI;
    using Sage.PL.FK.Api.ActiveX;
    using Sage.PL.FK.Api.ApplicationLayer.Services;
    using Sage.PL.FK.Api.ApplicationLayer.Services.eArchive;
    using Sage.PL.FK.Api.BusinessLayer.DTO;
    using Sage.PL.FK.Api.BusinessLayer.Enums;
    using Sage.PL.FK.Api.DAL;
    using Sage.PL.FK.Api.DAL.Entities;
    using Sage.PL.FK.Api.DAL.Repositories;
    using Sage.PL.FK.Api.DAL.Services.Cloud;
    using Sage.PL.FK.Api.Interfaces.Providers;
    using Sage.PL.FK.Api.Interfaces.Repositories;
    using Sage.PL.FK.Api.Interfaces.Services;
    using Sage.PL.FK.Api.Module.Properties;
    using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
    using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
    using Sage.PL.FK.Api.ViewLayer.Interfaces.Views;
    using Sage.PL.FK.Api.ViewLayer.Services;
    using Sage.PL.FK.Api.ViewLayer.ViewModels;
    using Sage.PL.FK.Api.ViewLayer.Views;
    using Sage.PL.JPK.ApplicationLayer.Services;
    using Sage.PL.JPK.Infrastructure.SQL;
    using Sage.PL.JPK.ViewLayer;
    using Symfonia.Business.Cloud.Interfaces;
    using Symfonia.Business.Cloud.ViewLayer.Commands;
    using Symfonia.Business.Cloud.ViewLayer.Interfaces;
    using Symfonia.Common.PDFCreator;
    using Symfonia.PL.Common.eArchive.API.DTO;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Unity;
    using Unity.Injection;
    using Unity.Lifetime;
    using Unity.Resolution;

    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Both properties read Lazy fields that InitializeCloud assigns. Reading them before that
        /// call dereferences an unassigned field. The first read resolves from the container, and
        /// later reads reuse that instance.
        /// </summary>
        private IOperationPermissionCheckerService _operationPermissionCheckerServices => _lazyOperationPermissionCheckerServices.Value;
        private IKSeFInvoicesImportUIService _kSeFInvoicesImportUIService => _lazyKSeFInvoicesImportUIService.Value;

        /// <summary>
        /// Opens the account markers chooser for the PD marker type. Afterwards, if the sender can
        /// take keyboard focus, focus is handed back to it.
        /// </summary>
        private void ChooseAccountJpkPDMarkersExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ChooseAccountJpkMarkersExecuted(e, JpkMarkersType.JpkPDMarker, false);

            if (sender is IKeyboardFocusable keyboardFocusable)
                keyboardFocusable?.SetKeyboardFocus();
        }

        /// <summary>
        /// The UI service is resolved on each call. A failure either in resolving it or in showing
        /// the settings is reported as an error message, not rethrown.
        /// </summary>
        private void ShowJPK_KR_PD_SettingsExecuted()
        {
            try
            {
                var presenter = _container.Resolve<IAccountsMarkersViewUIService>();
                presenter.ShowJPK_KR_PD_Settings();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage());
            }
        }

        /// <summary>
        /// Enables the command only for a positive balance arrangement id in the view data. If the
        /// parameter is not a card-index parameter or lacks IViewDataProvider, GetInterface throws
        /// and the catch disables the command. For example, id 0 gives false and id 7 gives true.
        /// </summary>
        private void CanExecuteShowBalanceArrangement(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            try
            {
                var id = GetInterface<IViewDataProvider>(e.Parameter).GetData<int>(_BalanceArrangementId);
                e.CanExecute = id > 0;
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Re-reads the id when run, because the view data may have changed since CanExecute. An id
        /// of 0 raises an InvalidOperationException, and its message reaches the user through the
        /// catch below. Any other id opens the edit form.
        /// </summary>
        private void ShowBalanceArrangementExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                var id = GetInterface<IViewDataProvider>(e.Parameter).GetData<int>(_BalanceArrangementId);
                if (id == 0)
                {
                    throw new InvalidOperationException("Układ bilansu nie został wybrany dla bieżącego roku.");
                }

                // Opens the balance arrangement card in edit mode on the selected id through the
                // card-index form navigator.
                var args = new OpenEditFormArgs("BalanceArrangementView", FormState.EditForm, id);
                cardIndexFormsNavigator.OpenForm(args);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage());
            }
        }

        /// <summary>
        /// Same rule as the balance arrangement check, but it reads the profit-and-loss arrangement
        /// id. Only ids above zero enable the command, and any lookup failure disables it.
        /// </summary>
        private void CanExecuteShowProfitAndLossArrangement(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            try
            {
                var id = GetInterface<IViewDataProvider>(e.Parameter).GetData<int>(_ProfitAndLossArrangementId);
                e.CanExecute = id > 0;
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Same flow as the balance handler: an id of 0 becomes an error message, and any other id
        /// opens the profit-and-loss arrangement form in edit mode.
        /// </summary>
        private void ShowProfitAndLossArrangementExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                var id = GetInterface<IViewDataProvider>(e.Parameter).GetData<int>(_ProfitAndLossArrangementId);
                if (id == 0)
                {
                    throw new InvalidOperationException("Układ RZiS nie został wybrany dla bieżącego roku");
                }

                var args = new OpenEditFormArgs("ProfitAndLossArrangementView", FormState.EditForm, id);
                cardIndexFormsNavigator.OpenForm(args);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage());
            }
        }

        /// <summary>
        /// Always enabled. Whatever checks apply are left to the parameterless
        /// ShowNonTaxAccountsExecuted overload this handler calls.
        /// </summary>
        private void CanExecuteShowNonTaxAccounts(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ShowNonTaxAccountsExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowNonTaxAccountsExecuted();
        }

        private void CanExecuteShowIncomeTaxSettlementSection(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        /// <summary>
        /// Wraps the RPD markers view call so that any exception it throws is shown as an error
        /// message instead of propagating out of the routed command.
        /// </summary>
        private void ShowIncomeTaxSettlementSectionExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                ShowAccountsMarkersRPDViewExecuted();
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage());
            }
        }

        /// <summary>
        /// Returns an interface only when the parameter is a CardIndexCommandParam that yields a
        /// non-null instance of T. A null parameter, another parameter type or a missing interface
        /// all throw an ArgumentException naming T. The CanExecute handlers rely on that throw to
        /// disable their commands.
        /// </summary>
        private T GetInterface<T>(object param)
        {
            if (param is Sage.PL.App.Interfaces.DTO.CardIndexCommandParam p)
            {
                var iface = p.GetInterface<T>();
                if (iface != null)
                {
                    return iface;
                }
            }

            throw new ArgumentException($"Brak interfejsu {typeof(T).Name}");
        }

        /// <summary>
        /// Resolves the limited telemetry service on each call and sends a page view keyed by
        /// menuName with a MenuOption property. For example, (1, "Menu", "Mode", "Full") sends
        /// {MenuOption: Menu, Mode: Full}. Every exception is logged and swallowed, so a telemetry
        /// failure never interrupts the calling menu action.
        /// </summary>
        void TelemetryTrackPageView(int quantity, string menuName, string secondParam = "", string secondName = "")
        {
            try
            {
                var telemetryService = _container.Resolve<ITelemetryLimitedService>();
                var properties = new System.Collections.Generic.Dictionary<string, string>()
                {{"MenuOption", menuName}};
                // Without a second parameter (null or the default empty string) no second
                // property is added.
                if (!string.IsNullOrEmpty(secondParam))
                {
                    // Dictionary.Add throws on a duplicate key. If secondParam is "MenuOption",
                    // the catch below logs the error and no page view is sent.
                    properties.Add(secondParam, secondName);
                }

                telemetryService.TrackLimitedQuantityPageView(menuName, quantity, properties);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.GetMessage());
            }
        }

        #region CloudImport

        /// <summary>
        /// Registers the cloud import services. The three IKSeFInvoiceAmsDataProvider
        /// implementations are registered under distinct names, so consumers must resolve them by
        /// name. Unnamed registrations of one interface would replace each other. Direct Unity
        /// registrations without a lifetime manager get Unity's default transient lifetime, so a
        /// new instance comes on each resolve. Those given ContainerControlledLifetimeManager are
        /// shared for the container's lifetime.
        /// </summary>
        void RegisterTypesCloud(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFAmsExportContext, KSeFAmsExportContext>();
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFInvoicesExportToAmsFileService, KSeFInvoicesExportToAmsFileService>();
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFInvoicesImportToBufferService, KSeFInvoicesImportToBufferService>();
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFCardIndexCloudSynchronizationService, KSeFCardIndexCloudSynchronizationService>();
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFCardIndexLocalDataRepository, KSeFCardIndexLocalDataRepository>();
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFDefaultLoadParameters, KSeFDefaultLoadParameters>();
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFBookingTemplateService, KSeFBookingTemplateService>();
            // Each name selects one provider, so a caller must pass exactly "KSEF_V2", "KSEF_V3"
            // or "KSEF_AutoPosting" to get the matching implementation.
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFInvoiceAmsDataProvider, KSeFInvoiceAmsDataProviderV2>("KSEF_V2");
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFInvoiceAmsDataProvider, KSeFInvoiceAmsDataProviderV3>("KSEF_V3");
            containerRegistry.RegisterTypeWithOurPolicy<IKSeFInvoiceAmsDataProvider, AutoPostingInvoiceAmsDataProvider>("KSEF_AutoPosting");
            containerRegistry.RegisterTypeWithOurPolicy<ICurrentFinancialYearProvider, FKCurrentFinancialYearProvider>();
            containerRegistry.RegisterTypeWithOurPolicy<IAutoPostingService, AutoPostingService>();
            _container.RegisterType<IKsefDocumentElementsRepository, DocumentKsefElementsRepository>();
            // Registered as a container-wide singleton, so every consumer of the invoice status
            // service shares one instance and its state.
            _container.RegisterType<global::Symfonia.PL.Common.eArchive.API.Interfaces.IInvoiceStatusService, InvoiceStatusService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IKSeFInvoicesImportUIService, FKKSeFInvoicesImportUIService>();
            _container.RegisterType<IBookingTemplateRepository, BookingTemplateRepository>();
            _container.RegisterType<IKSeFInvoiceBookingTemplateAssignmentUIService, KSeFInvoiceBookingTemplateAssignmentUIService>();
            _container.RegisterType<IKSeFInvoiceBookingTemplateAssignmentService, KSeFInvoiceBookingTemplateAssignmentService>();
            _container.RegisterTypeWithOurPolicy<global::Symfonia.Business.Cloud.Interfaces.Providers.ICloudDocumentRootNameProvider, ApplicationLayer.Providers.FKCloudDocumentRootNameProvider>(new ContainerControlledLifetimeManager());
            _container.RegisterTypeWithOurPolicy<global::Symfonia.Business.Cloud.Interfaces.Services.ICloudDocumentXmlMappingService, AccountingCloudDocumentXmlMappingService>(new ContainerControlledLifetimeManager());
            // Each generic repository is bound to a DTO-mapping repository that pairs the DTO type
            // with its entity type, for example ImportProfileDTO with ProfilImportu.
            _container.RegisterType<IGenericRepository<ImportProfileDTO>, GenericRepositoryWithDtoMapping<ImportProfileDTO, ProfilImportu>>();
            _container.RegisterType<IGenericRepository<ImportLogDTO>, GenericRepositoryWithDtoMapping<ImportLogDTO, ImportLog>>();
            _container.RegisterType<IGenericRepository<ImportReconciliationDTO>, GenericRepositoryWithDtoMapping<ImportReconciliationDTO, UzgodnienieImportu>>();
            _container.RegisterType<IGenericRepository<KsefReconciliationTemplateDTO>, GenericRepositoryWithDtoMapping<KsefReconciliationTemplateDTO, KsefWzorceUzgodnienia>>();
            _container.RegisterType<IKSeFImportSettingsProvider, KSeFImportSettingsProvider>();
        }

        /// <summary>
        /// The Lazy wrappers defer resolution until first use, so these services are not built
        /// while the module initializes. The menu register is resolved at once because
        /// KSeFRegisterMenuOperations subscribes to its event right away.
        /// </summary>
        void InitializeCloud()
        {
            _lazyOperationPermissionCheckerServices = new Lazy<IOperationPermissionCheckerService>(() => _container.Resolve<IOperationPermissionCheckerService>());
            _lazyKSeFInvoicesImportUIService = new Lazy<IKSeFInvoicesImportUIService>(() => _container.Resolve<IKSeFInvoicesImportUIService>());
            _cardIndexKSeFMenuOperationsRegister = _container.Resolve<ICardIndexMenuOperationsRegister>();
        }

        bool Hidden()
        {
            return false;
        }

        /// <summary>
        /// Resolves the auto-posting service on every call, so each check reads the current
        /// IsServiceAvailable value. It serves both as a plugin predicate and as the condition for
        /// adding the AI menu entry.
        /// </summary>
        bool IsAutoPostingServiceAvailable()
        {
            return _container.Resolve<IAutoPostingService>().IsServiceAvailable;
        }

        /// <summary>
        /// Registers the buffer-import plugin with its drop-down menu for KSeF card-index rows. It
        /// then binds four shell commands to their Executed and CanExecute handlers. The import
        /// command only opens the drop-down held by _commandValueSource_OpenOperations. The actual
        /// import runs from the menu operations added in
        /// _cardIndexKSeFMenuOperationsRegister_OperationList.
        /// </summary>
        public void RegisterCommandsForKsef()
        {
            _container.RegisterCommandPluginWithCommandAndMenu<KSeFCardIndexDTO>("Wprowadź do bufora",
                                                    "CreateInvoiceIcon",
                                                    "",
                                                    "Wprowadź do bufora",
                                                    FkKSeFCardIndexUICommands.OpenImportInvoicesMenu,
                                                    default,
                                                    _commandValueSource_OpenOperations
                                                    );

            shellNavigator.RegisterCommand(FkKSeFCardIndexUICommands.OpenImportInvoicesMenu, OpenImportInvoicesMenuExecuted, CanExecuteImportInvoices);
            shellNavigator.RegisterCommand(KSeFCardIndexUICommands.OpenInvoiceSavedByModule, OpenInvoiceSavedByModuleExecuted, CanExecuteOpenInvoiceSavedByModule);
            shellNavigator.RegisterCommand(KSeFCardIndexUICommands.AssignBookingTemplate, AssignBookingTemplateExecuted, CanExecuteAssignBookingTemplate);
            shellNavigator.RegisterCommand(FkKSeFCardIndexUICommands.PostWithAI, PostWithAIExecuted, CanExecutePostWithAI);
        }

        /// <summary>
        /// Passes IsAutoPostingServiceAvailable as a method group, so the plugin asks for service
        /// availability when it evaluates the predicate, not once at registration.
        /// </summary>
        public void PostInitializeCloud()
        {
            _container.RegisterCommandPlugin<KSeFCardIndexDTO>("Dekretuj z AI",
                                                    "PostWithAIIcon",
                                                    FkKSeFCardIndexUICommands.PostWithAI,
                                                    IsAutoPostingServiceAvailable,
                                                    Hidden);
        }


        /// <summary>
        /// Each call adds another subscription to the event. Calling it twice would add every menu
        /// operation twice whenever the event is raised.
        /// </summary>
        void KSeFRegisterMenuOperations()
        {
            _cardIndexKSeFMenuOperationsRegister.MenuOperationsNeeded += _cardIndexKSeFMenuOperationsRegister_OperationList;
        }

        /// <summary>
        /// Builds the menu list fresh each time the event is raised. Two entries are always added.
        /// The third is added only when auto-posting is available at that moment. All three share
        /// CanExecuteImportInvoicesMenu, so each needs at least one selected grid row.
        /// </summary>
        void _cardIndexKSeFMenuOperationsRegister_OperationList(object sender, MenuOperationsNeededEventArgs e)
        {
            e.MenuOperations.Add(new CardIndexMenuOperation("Wprowadź do bufora~/!Wybierz wzorzec",
                                                                                    null,
                                                                                    new DelegateCommand<CardIndexOperationCommandParam>(ChooseTemplateMenuExecutedAsync,
                                                                                                                    CanExecuteImportInvoicesMenu),
                                                                                                                            1,
                                                                                                                            null,
                                                                                                                            1));

            e.MenuOperations.Add(new CardIndexMenuOperation("Wprowadź do bufora~/!Zastosuj wzorzec kontrahenta",
                                                                                   null,
                                                                                   new DelegateCommand<CardIndexOperationCommandParam>(UseContractorTemplateMenuExecutedAsync,
                                                                                                                                       CanExecuteImportInvoicesMenu),
                                                                                                                                                2,
                                                                                                                                                null,
                                                                                                                                                2));

            if (IsAutoPostingServiceAvailable())
            {
                e.MenuOperations.Add(new CardIndexMenuOperation("Wprowadź do bufora~/!Zastosuj dekretację AI",
                                                                                      null,
                                                                                      new DelegateCommand<CardIndexOperationCommandParam>(UseAIPostingMenuExecuted,
                                                                                                                                          CanExecuteImportInvoicesMenu),
                                                                                                                                                   3,
                                                                                                                                                   null,
                                                                                                                                                   3));
            }
        }

        /// <summary>
        /// A parameter of another type becomes null through as, and a missing grid passes null to
        /// CheckSelectedRows. Both cases leave the command disabled.
        /// </summary>
        public void CanExecuteImportInvoices(object sender, CanExecuteRoutedEventArgs e)
        {
            var param = e.Parameter as Sage.PL.App.Interfaces.DTO.CardIndexCommandParam;
            e.CanExecute = CheckSelectedRows(param?.GetInterface<Sage.PL.App.Interfaces.Lists.ICardIndexGrid>());
        }

        bool CanExecuteImportInvoicesMenu(Sage.PL.App.Interfaces.DTO.CardIndexCommandParam e)
        {
            return CheckSelectedRows(e?.GetInterface<Sage.PL.App.Interfaces.Lists.ICardIndexGrid>());
        }

        /// <summary>
        /// Returns false for a null grid, and true only when at least one row is selected. For
        /// example, 0 selected rows gives false and 3 gives true.
        /// </summary>
        bool CheckSelectedRows(Sage.PL.App.Interfaces.Lists.ICardIndexGrid cardIndexGrid)
        {
            if (cardIndexGrid == null)
            {
                return false;
            }

            return cardIndexGrid.SelectedRowsCount > 0;
        }

        /// <summary>
        /// Marks the routed command as handled so it stops routing past this handler once the
        /// drop-down is shown.
        /// </summary>
        public void OpenImportInvoicesMenuExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            _commandValueSource_OpenOperations.ShowMenu();
            e.Handled = true;
        }

        /// <summary>
        /// Imports the selected rows with default import arguments. The contractor-template variant
        /// below differs only by setting ImportInvoicesUsingTemplates.
        /// </summary>
        async void ChooseTemplateMenuExecutedAsync(Sage.PL.Common.Interfaces.CardIndex.CardIndexOperationCommandParam commandParam)
        {
            Sage.PL.App.Interfaces.Lists.ICardIndexGrid cardIndexGrid = commandParam.GetInterface<Sage.PL.App.Interfaces.Lists.ICardIndexGrid>();
            await ImportInvoicesAsync(cardIndexGrid,
                                      new global::Symfonia.PL.Common.eArchive.API.DTO.KSeFInvoicesImportArgs());
        }

        async void UseContractorTemplateMenuExecutedAsync(Sage.PL.Common.Interfaces.CardIndex.CardIndexOperationCommandParam commandParam)
        {
            Sage.PL.App.Interfaces.Lists.ICardIndexGrid cardIndexGrid = commandParam.GetInterface<Sage.PL.App.Interfaces.Lists.ICardIndexGrid>();
            await ImportInvoicesAsync(cardIndexGrid,
                                      new global::Symfonia.PL.Common.eArchive.API.DTO.KSeFInvoicesImportArgs() { ImportInvoicesUsingTemplates = true });
        }

        /// <summary>
        /// Copies each selected row's KSeF identifiers, status, schema version and template id into
        /// an InvoiceToGet. It then hands the whole list to the lazily resolved import UI service
        /// in one awaited call. Any exception, whether from a missing grid, row conversion or the
        /// import itself, is shown as one error using the resource texts. Because the catch sits
        /// outside the clear-selection step, the selection is kept after a failure.
        /// </summary>
        private async System.Threading.Tasks.Task ImportInvoicesAsync(Sage.PL.App.Interfaces.Lists.ICardIndexGrid cardIndexGrid,
                                    global::Symfonia.PL.Common.eArchive.API.DTO.KSeFInvoicesImportArgs args)
        {
            List<InvoiceToGet> allInvoices;
            try
            {
                if (cardIndexGrid == null)
                {
                    throw new ArgumentException("Brak interfejsu ICardIndexGrid");
                }

                // The list is created before the selected-rows callback fills it. The callback's
                // first argument is not used, and every row in each batch is appended in order.
                allInvoices = new List<InvoiceToGet>();

                cardIndexGrid.UseSelectedRows((i, rows) =>
                {
                    foreach (var row in rows)
                    {
                        var dto = GetRowDTO<KSeFCardIndexDTO>(row);
                        allInvoices.Add(new InvoiceToGet()
                        {
                            Id = dto.Guid,
                            KsefDate = dto.IssueDateKSeF,
                            KsefNumber = dto.DocumentNumberKSeF,
                            KsefStatus = dto.StatusKSeF,
                            InvoiceBound = dto.InvoiceBoundType,
                            SchemaVersion = dto.SchemaVersion,
                            TemplateId = dto.TemplateId
                        });
                    }
                });

                await _kSeFInvoicesImportUIService.ImportKsefInvoicesAsync(allInvoices, args);

                // A null args object counts as false. The selection is cleared only when the
                // caller explicitly asks for it, and only after the import has completed.
                if (args?.ClearSelectedInvoicesAfterImport ?? false)
                {
                    cardIndexGrid.ClearSelection();
                }
            }
            catch (Exception ex)
            {
                _showMessage.ShowError($"{Resources.BladZapisuFakturyDoBufora}. {ex.Message}",
                                       Resources.ZapisFakturyDoBufora);
            }
        }

        void UseAIPostingMenuExecuted(CardIndexOperationCommandParam param)
        {
            _showMessage.ShowError("Funkcjonalność nie jest jeszcze dostępna.", "Zastosuj dekretację AI");
        }

        void CanExecuteOpenInvoiceSavedByModule(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Returns without a message when the parameter is not a card-index parameter, the current
        /// id is null or not positive, the row is not a KSeFCardIndexDTO, or its Guid is empty.
        /// Otherwise it looks up the accounting document by KSeF Guid and opens it. A missing
        /// document or a failure is shown as an error.
        /// </summary>
        void OpenInvoiceSavedByModuleExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(e.Parameter is Sage.PL.App.Interfaces.DTO.CardIndexCommandParam param))
            {
                return;
            }

            var currentItemId = param.CurrentItemId;
            if (currentItemId == null || currentItemId <= 0)
            {
                return;
            }

            var model = GetDTOFromRow<KSeFCardIndexDTO>(param.CurrentItem);
            if (model != null)
            {
                var guid = model.Guid;
                if (guid == Guid.Empty)
                {
                    return;
                }

                try
                {
                    // The repository and navigator are resolved per call, so a resolution failure
                    // is caught below along with lookup errors.
                    var documentKsefRepository = _container.Resolve<Sage.PL.FK.Api.Interfaces.Repositories.IDocumentRepository>();
                    var document = documentKsefRepository.ReadDocumentByKsefGuid(model.Guid);
                    if (document == null)
                    {
                        this.showMessage.ShowError("Nie znaleziono dokumentu o numerze: " + model.DocumentNumber);
                        return;
                    }

                    var navigator = _container.Resolve<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IFkNavigator>();
                    // Year id and source are cast to int for the navigator, which opens the
                    // document by its own id.
                    navigator.OpenDocument((int)document.YearId, (int)document.Source, document.Id, 0);
                }
                catch (Exception ex)
                {
                    this.showMessage.ShowError("Błąd podczas otwierania dokumentu: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Unwraps DevExpress's thread-safe read-only proxy to its original row before casting. The
        /// as cast returns null, not an exception, for a row of another type. A proxied
        /// KSeFCardIndexDTO therefore yields the DTO, while a proxied row of a different type
        /// yields null.
        /// </summary>
        T GetDTOFromRow<T>(object row) where T : class
        {
            if (row is ReadonlyThreadSafeProxyForObjectFromAnotherThread readOnlyRow)
            {
                return readOnlyRow.OriginalRow as T;
            }
            return row as T;
        }

        void CanExecuteAssignBookingTemplate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CheckSelectedRows(e);
        }
        #endregion CloudImport
    }
}
