/*
 * Registers the accounting-records card index's toolbar commands, plugin view models and filter
 * manager in the Unity container, then binds each routed command to an execute handler and a
 * can-execute handler through shellNavigator. Most can-execute handlers here disable their command
 * while IsLoadingCollection reports a load in progress. Opening the card index first checks
 * permissions, shows a numbered view and then opens the parameters popup for that view's card
 * index control. The filter manager is a container singleton, so the parameters popup and the
 * features operation share the parameters created per card index owner.
 */
using Prism.Modularity;
using System.Windows.Input;
using Unity;
using Unity.Lifetime;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.Enums;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using System.Threading.Tasks;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.App.Interfaces.Enums;
using System.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using System.Text;
using Sage.PL.FK.Api.ViewLayer.Views;
using System.Windows;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Views;
using System;
using Sage.PL.Users.Interfaces.Services;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        #region Rejestracja UI Commands

        /// <summary>
        /// Registers one command plugin per toolbar entry for AccountingRecordsCardIndexDTO, each
        /// with a caption, an icon key, a routed command and optional gestures. It must run before
        /// the handlers are bound, because those handlers are looked up by the same
        /// AccountingRecordsUICommands instances. Operations is registered with
        /// commandValueSource_OpenOperations, the same field whose menu OpenOperationExecuted later
        /// shows.
        /// </summary>
        private void AccountingRecordsRegisterRoutedUICommands()
        {
            // AppendLine followed by Trim gives the tooltip text without the trailing line break
            // that AppendLine adds.
            StringBuilder builder = new StringBuilder();
            CommandWrapperPluginValueSource showAvailableTurnovers = new CommandWrapperPluginValueSource();

            showAvailableTurnovers.Tooltip = builder.AppendLine(Properties.Resources.PrzejdzDoOknaObrotow).ToString().Trim();
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Parametry", "ParametersIcon", AccountingRecordsUICommands.OpenParametersAccountingRecords, () => true, () => false, new KeyGesture(Key.E, ModifierKeys.Alt));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Dokument", "ShowcaseDocumentIcon", AccountingRecordsUICommands.OpenDocument, () => true, () => false, new MouseGesture() { MouseAction = MouseAction.LeftDoubleClick });
            _container.RegisterCommandPluginWithCommandAndMenu<AccountingRecordsCardIndexDTO>("_Operacje", "OperationsIcon", string.Empty, "Operacje", AccountingRecordsUICommands.OpenOperation, null, commandValueSource_OpenOperations, new KeyGesture(Key.C, ModifierKeys.Alt));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Cechy", "MarkerC", AccountingRecordsUICommands.OpenFeatures, () => true, () => false, new KeyGesture(Key.Y, ModifierKeys.Alt));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Odśwież", "RefreshIcon2", AccountingRecordsUICommands.Refresh, () => true, () => false, new KeyGesture(Key.F5, ModifierKeys.None));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Wydruk", "PrintIcon", AccountingRecordsUICommands.PrintAccountingRecords, () => true, () => false, new KeyGesture(Key.P, ModifierKeys.Control));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Eksport do Excela", "ExcelIcon", AccountingRecordsUICommands.ExportToExcelAccountingRecords, () => true, () => false);
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>(String.Empty, "SeparatorIcon", AccountingRecordsUICommands.Separator, () => true, () => false);
            _container.RegisterCommandPluginWithValueSource<AccountingRecordsCardIndexDTO>("Obroty", "AccountingTurnoversIcon", AccountingRecordsUICommands.OpenAccountingTurnoversFromRecords, () => true, () => false, showAvailableTurnovers, new KeyGesture(Key.O, ModifierKeys.Alt));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Podgląd", "EDocumentIcon", AccountingRecordsUICommands.Preview, () => false, () => true, new KeyGesture(Key.Enter, ModifierKeys.None, "Enter"));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Pokaż Wpis EDP", "EDocumentIcon", AccountingRecordsUICommands.ShowEDP, () => false, () => true, new KeyGesture(Key.W, ModifierKeys.Control));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Kopiuj do schowka", "EDocumentIcon", AccountingRecordsUICommands.CopyToClipboard, () => false, () => true, new KeyGesture(Key.C, ModifierKeys.Control));
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Kopiuj Nr KSeF", "EDocumentIcon", AccountingRecordsUICommands.CopyKsefToClipboard, () => false, () => true, new KeyGesture(Key.K, ModifierKeys.Alt));
            // Note carries two gestures, Ctrl+N and Alt+N; the last KeyGesture also supplies the
            // display string that lists both.
            _container.RegisterCommandPlugin<AccountingRecordsCardIndexDTO>("Notatka", "ClipIcon", AccountingRecordsUICommands.Note, () => false, () => true, new KeyGesture(Key.N, ModifierKeys.Control), new KeyGesture(Key.N, ModifierKeys.Alt, "Ctrl+N, Alt+N"));
            _container.RegisterType<ICardIndexPlugin<AccountingRecordsCardIndexDTO>, AccountingRecordsCardIndexTopPluginViewModel>(nameof(AccountingRecordsCardIndexTopPluginViewModel));
            // ContainerControlledLifetimeManager keeps a single filter manager per container, so
            // every resolve in this class reaches the same per-owner parameters.
            _container.RegisterType<IAccountingRecordsCardIndexFilterManager, AccountingRecordsCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ICardIndexPlugin<AccountingRecordsCardIndexDTO>, AccountingRecordsCardIndexBottomPluginViewModel>(nameof(AccountingRecordsCardIndexBottomPluginViewModel));
        }

        #endregion

        #region Rejestracja Handlers

        /// <summary>
        /// Binds each routed command to its Executed and CanExecute handlers. Preview reuses
        /// OpenDocumentExecuted, so both commands run the same action but decide availability
        /// separately.
        /// </summary>
        private void AccountingRecordsRegisterRoutedUICommandsHandlers()
        {
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.OpenParametersAccountingRecords, OpenParametersAccountingRecordsExecuted, CanExecuteOpenParametersAccountingRecords);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.OpenDocument, OpenDocumentExecuted, CanExecuteOpenDocument);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.OpenOperation, OpenOperationExecuted, CanExecuteOpenOperation);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.OpenFeatures, OpenFeaturesExecuted, CanExecuteOpenFeatures);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.PrintAccountingRecords, PrintExecuted, CanExecutePrint);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.ExportToExcelAccountingRecords, ExportRecordsToExcelExecuted, CanExecuteExportToExcel);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.OpenAccountingTurnoversFromRecords, OpenAccountingTurnoversFromRecordsExecuted, CanExecuteOpenAccountingTurnoversFromRecords);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.ShowEDP, ShowEDPExecuted, CanShowEDP);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.CopyToClipboard, CopyToClipboardExecuted, CanExecuteCopyToClipboard);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.CopyKsefToClipboard, CopyKsefToClipboardExecuted, CanExecuteCopyKsefToClipboard);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.Preview, OpenDocumentExecuted, CanExecutePreview);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.Refresh, AccountingRecordsRefreshExecuted, CanExecuteRefresh);
            shellNavigator.RegisterCommand(AccountingRecordsUICommands.Note, AccountingNotesExecuted, CanExecuteAccountingNotes);
        }
        #endregion


        /// <summary>
        /// Copying the KSeF number is blocked only while the collection is loading; a missing
        /// selection is handled in the execute handler instead.
        /// </summary>
        private void CanExecuteCopyKsefToClipboard(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsLoadingCollection(e);
        }
        /// <summary>
        /// Proceeds only when the parameter is a CardIndexCommandParam whose grid is the concrete
        /// CardIndexGridControl, because column lookup and row handles are used from that type.
        /// Only the first entry of GetSelectedRowHandles is copied: with three rows selected, the
        /// first handle in that array is used and the other two are ignored. A null cell leaves the
        /// clipboard unchanged.
        /// </summary>
        private void CopyKsefToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {

            if (e.Parameter is CardIndexCommandParam commandParam &&
                commandParam.GetInterface<ICardIndexGrid>() is CardIndexGridControl cardIndexGridControl)

            {
                var column = cardIndexGridControl.Columns["NumberKSeF"];
                var selectedRowHandles = cardIndexGridControl.GetSelectedRowHandles();

                if (selectedRowHandles.Length > 0)
                {
                    var rowHandle = selectedRowHandles[0];
                    var cellValue = cardIndexGridControl.GetCellValue(rowHandle, column);
                    if (cellValue != null)
                        Clipboard.SetText(cellValue.ToString());
                }
            }

        }
        #region Handlers

        /// <summary>
        /// The parameters window opens whenever no load is running; it does not need a selected
        /// row.
        /// </summary>
        private void CanExecuteOpenParametersAccountingRecords(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsLoadingCollection(e);
        }
        /// <summary>
        /// Records telemetry, then passes the sender as the owner of the parameters. A sender that
        /// is not a CardIndexControl becomes null, and that null reaches CreateParametersFor and
        /// GetParametersFor.
        /// </summary>
        private void OpenParametersAccountingRecordsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveOpenWindowTelemetry("Zapisy na kontach - parametry - otwarcie", 100, "Button/First Entry");
            var control = sender as CardIndexControl;
            ShowParametersAccountingRecords(control);
        }


        /// <summary>
        /// Shows the parameters popup for one card index owner. CreateParametersFor must run before
        /// GetParametersFor, because the popup's InitialData is read back from the filter manager
        /// for that same uid. Both metadata lookups and the popup name use
        /// "AccountingRecordParameters". The data operations service is built through the service
        /// factory and cast to its concrete type. Any failure is reported as the full exception
        /// text, stack included.
        /// </summary>
        public void ShowParametersAccountingRecords(IUniqueElement uid)
        {
            try
            {
                var popupUIService = _container.Resolve<IPopupUIService>();
                var dataMetadataService = _container.Resolve<IDataMetadataService>();
                var serviceFactory = _container.Resolve<Common.Interfaces.IServiceFactory>();
                var name = "AccountingRecordParameters";
                var uiMetadataRepository = _container.Resolve<IUIMetadataRepository>();
                var dataOperationsService = (AccountingRecordParametersDataOperationsUIService)serviceFactory.Resolve(typeof(AccountingRecordParametersDataOperationsUIService));
                var accountingRecordCardIndexFilterManager = _container.Resolve<Sage.PL.FK.Api.Interfaces.CardIndex.IAccountingRecordsCardIndexFilterManager>();

                accountingRecordCardIndexFilterManager.CreateParametersFor(uid);

                popupUIService.Show(new Sage.PL.Common.Metadata.API.DTO.PopupServiceArgs()
                {
                    DataMetadata = dataMetadataService.GetDataMetadataXml(name),
                    UiMetadata = uiMetadataRepository.GetUIMetadata(name),
                    DataOperationsService = dataOperationsService,
                    InitialData = accountingRecordCardIndexFilterManager.GetParametersFor(uid)
                }, new Sage.PL.Common.Metadata.API.DTO.PopupServicePresentationArgs
                {
                    Title = "Parametry",
                    Name = "AccountingRecordParameters",
                    LayoutType = WindowLayoutType.OnlyDataEnter,
                    WindowType = WindowType.PopupControl,
                    Width = 375,
                    Height = 375,
                    IsSingleInstanceWindow = true
                });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the card index and then the parameters popup for it. If authorization fails,
        /// nothing opens and no telemetry is saved. task.Result waits for ShowViewAsync to finish
        /// so that the new view's card index control can be passed as the sender to
        /// OpenParametersAccountingRecordsExecuted, with null event arguments. If the task yields
        /// null, the parameters are created for a null owner. Errors here show only the exception
        /// message.
        /// </summary>
        private void ShowAccountingRecordsCardIndexViewExecuted()
        {
            try
            {
                if (!AuthorizeAccountingRecordsAccess())
                    return;

                var task = ShowNewNumberedAccountingRecordsCardIndexView();
                SaveOpenWindowTelemetry("Zapisy na kontach - otwarcie", 100, "Raporty/Konta");
                OpenParametersAccountingRecordsExecuted(task.Result?.GetCardIndexControl(), null);
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Asks the permissions manager to verify access with the given descriptor string. If that
        /// check fails, it shows the no-permission error and returns false, and callers then stop.
        /// </summary>
        public bool AuthorizeAccountingRecordsAccess()
        {
            var permissionsManager = _container.Resolve<IPermissionsManager>();

            if (!permissionsManager.SafeVerifyAccess("{'Lorvomex':'PKN_PGL','LorvomexERP':'PKN_PGL'}"))
            {
                showMessage.ShowError("Nie masz nadanych praw do przeglądania zapisów, stanów kont i rozliczeń.\nW celu zmiany praw zwróć się do administratora systemu.", 
                    "Brak uprawnień");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a new view on every call: OpenNewIfExists is true, so an open card index is not
        /// reused. The title carries the view's InstanceNumber, so the second window gets a title
        /// such as "Zapisy na kontach (2)".
        /// </summary>
        private Task<AccountingRecordsCardIndexView> ShowNewNumberedAccountingRecordsCardIndexView()
        {
            _container.Resolve<IInstancesRegistry>(nameof(AccountingRecordsCardIndexView));

            var documentView = this.CreateView<AccountingRecordsCardIndexView>();

            return shellNavigator.ShowViewAsync(() => documentView, new FkOpenViewParams
            {
                OpenNewIfExists = true,
                Title = $"Zapisy na kontach ({documentView.InstanceNumber})"
            });
        }
        /// <summary>
        /// Opening a document needs a grid in the command parameter, at least one selected row and
        /// no load in progress. A parameter of another type gives a null grid and disables the
        /// command.
        /// </summary>
        private void CanExecuteOpenDocument(object sender, CanExecuteRoutedEventArgs e)
        {
            ICardIndexGrid cardIndex = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>();
            e.CanExecute
                = cardIndex != null
                && cardIndex.SelectedRowsCount >= 1
                && !IsLoadingCollection(e);
        }


        /// <summary>
        /// Availability depends only on loading; the selection and navigator checks happen when the
        /// command is executed.
        /// </summary>
        private void CanExecuteOpenOperation(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsLoadingCollection(e);
        }
        /// <summary>
        /// Shows the operations menu only when at least one row is selected and an IFkNavigator is
        /// registered. A null grid makes the comparison false, so nothing is shown.
        /// </summary>
        private void OpenOperationExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var selectedRowsProvider =
                (e.Parameter as CardIndexCommandParam).GetInterface<ICardIndexGrid>();

            if (selectedRowsProvider?.SelectedRowsCount > 0
                && _container.IsRegistered<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IFkNavigator>())
            {
                commandValueSource_OpenOperations.ShowMenu();
            }
        }

        /// <summary>
        /// Any exception while reading the grid or loading state disables the command rather than
        /// propagating out of the can-execute query.
        /// </summary>
        private void CanExecuteOpenFeatures(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                ICardIndexGrid cardIndex = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>();
                e.CanExecute
                    = cardIndex != null
                    && cardIndex.SelectedRowsCount > 0
                    && !IsLoadingCollection(e);
            }
            catch
            {
                e.CanExecute = false;
            }
        }
        /// <summary>
        /// Changes features on the selected records. The filter grid's current filter is turned
        /// into a SQL where-clause subquery, and that same subquery is used both to read matching
        /// ids and to apply the change.
        /// </summary>
        private void OpenFeaturesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveAccountWindowsButtonTelemetry(10, "Cechy", false);
            var commandParam = e.Parameter as CardIndexCommandParam;
            var cardIndex = commandParam.GetInterface<ICardIndexGrid>();
            var gridWithFilter = commandParam.GetInterface<ICardIndexGridWithFilter>();

            _container.Resolve<IDateProvider>();
            var subquery = gridWithFilter.PrepareFilterForSqlQuery(true).PrepareWhere();
            AccountingRecordsOperationsUIService accountingRecordsOperationsUIService = new AccountingRecordsOperationsUIService(_container.Resolve<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IFkNavigator>(), _container.Resolve<IAccountingRecordsCardIndexRepository>(), _container.Resolve<IAccountingRecordsCardIndexFilterManager>(), _container.Resolve<IShowMessage>(), _container.Resolve<IConnectionStringProvider>());

            // The current row id and its record are captured before the repository call, so the
            // change targets the row that was current when the command started.
            var currentRowId = cardIndex.CurrentRowId;
            var accountingRecord =
                GetAccountingRecordsRow(cardIndex.CurrentRow);

            var readIdsResponse =
                _container.Resolve<IAccountingRecordsCardIndexRepository>().ReadIdsFor(new AccountingRecordsCardIndexRepositoryRequest
                {
                    Subquery = subquery,
                    RequestOwner = sender as IUniqueElement
                });
            // Non-positive ids are dropped before counting. For example, ids [5, -1, 7] keep [5,
            // 7], while [0, -3] leave nothing, so the opening-balance error is shown and no change
            // is made.
            var ids = readIdsResponse
                .Where(i => i > 0)
                .Select(i => (int)i)
                .ToList();

            if (ids.Count == 0)
            {
                showMessage.ShowError("Wskazany zapis pochodzi z bilansu otwarcia/obrotów rozpoczęcia.");

                return;
            }

            // A record whose Source is "B" is passed as constant; a null record gives false.
            bool isConst = accountingRecord?.Source == "B";

            // The grid is refreshed only when the service reports that it changed something, so a
            // cancelled or failed change leaves the displayed rows as they were.
            if (accountingRecordsOperationsUIService.ChangeFeaturesOnSelectedAccountingRecords(cardIndex.SelectedRowsCount, currentRowId, isConst, sender as IUniqueElement, subquery))
            {
                cardIndex.Refresh();
            }
        }

        #endregion

    }
}
