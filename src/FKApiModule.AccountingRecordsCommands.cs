/*
 * Routes the commands of the accounting records card index: opening account turnovers, printing,
 * Excel export, showing EDP entries, copying, refreshing and opening source documents. Each
 * CanExecute handler finds the card index grid in the command parameter and disables the command
 * while that grid is loading; most also require at least one row. Turnovers and refresh work in
 * two stages. Filter parameters are read from the records card index's XML on the UI thread, and
 * the filter is computed and published later on a background task that marshals back through the
 * application dispatcher. The handlers share the DI container, the shell navigator, the message
 * service and a set of unique ids that marks runs in progress. Menu operations are added to other
 * card indexes through an event subscription.
 */
using AutoMapper;
using DevExpress.Data.Async.Helpers;
using DevExpress.Xpf.Grid;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Modularity;
using Sage.PL.Company.ViewLayer;
using Sage.PL.Common.Business.Interfaces.Enumerators;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using Symfonia.Business.Cloud.ViewLayer.Interfaces;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Sage.PL.Subjects.Interfaces;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Events;
using Symfonia.PL.Common.eArchive.DTO;
using Symfonia.PL.Common.eArchive.API;
using System.Security.Policy;
using Symfonia.Common.PDFCreator;
using Sage.PL.FK.Api.ViewLayer.Interfaces;
using Sage.PL.Common.Controls.Views;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.Common.Tools;
using Unity;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        #region Methods
        #region Private
        /// <summary>
        /// Enables opening turnovers only when the grid has rows, has finished loading and is not
        /// refreshing. If the parameter does not yield a CardIndexGridControl, CanExecute is left
        /// as it was. Any exception while checking disables the command.
        /// </summary>
        private void CanExecuteOpenAccountingTurnoversFromRecords(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var parentGrid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;
                if (parentGrid != null)
                {
                    e.CanExecute = parentGrid.TotalRowsCount > 0 && parentGrid.IsLoaded && !IsLoadingCollection(e);
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Opens a new turnovers view, shows its loading panel and stores parameters taken from the
        /// sender's records under the new view's id. A background task then builds the filter
        /// string from those parameters and publishes it for the view.
        /// </summary>
        private void OpenAccountingTurnoversFromRecordsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var senderUniqueId = (sender as IUniqueElement)?.UniqueId;
            var ownsUniqueId = false;

            try
            {
                // Ignores a second run for the same sender while one is in progress, and stops
                // when access to the records is refused. The finally block releases the id once
                // the background task has been started, not when the filter has been applied, and
                // only in the call that added it.
                if (!(ownsUniqueId = TryAddExecutingUniqueId(senderUniqueId)) || !AuthorizeAccountingRecordsAccess())
                {
                    return;
                }

                var cardIndexFilterManager = _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();

                // Reading Result on the next line blocks the calling thread until this task
                // completes. By then the view exists, so the Wait inside the background task
                // returns at once.
                var viewTask = ShowNewNumberedAccountingTurnoversCardIndexView();

                // The panel is null when the view task or its result is null, or when the tree
                // list does not implement the panel interface. In that case showing and hiding the
                // panel are both skipped.
                var cardIndexGridLoadingPanel = viewTask?.Result?.GetTreeListControl() as ICardIndexGridLoadingPanel;
                if (cardIndexGridLoadingPanel != null)
                {
                    cardIndexGridLoadingPanel.ShowLoadingPanel = true;
                }

                // This must run before the background task. CreateFilterStringFor on the
                // dispatcher looks up the parameters stored here under the same view id.
                PrepareAccountingTurnoversParameters(sender, cardIndexFilterManager, viewTask?.Result);

                // Any exception from building or publishing the filter becomes the message. The
                // finally block hides the panel before the error is shown, so the panel is cleared
                // on failure too. A message that is empty or only whitespace is not shown.
                Task.Run(() =>
                {
                    viewTask.Wait();
                    string message = string.Empty;

                    try
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            var filterString = cardIndexFilterManager.CreateFilterStringFor(viewTask.Result);

                            SetAccountingTurnoversFilter(viewTask.Result, filterString);
                        });
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                    finally
                    {
                        if (cardIndexGridLoadingPanel != null)
                        {
                            Application.Current.Dispatcher.Invoke(() => cardIndexGridLoadingPanel.ShowLoadingPanel = false);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        Application.Current.Dispatcher.Invoke(() => showMessage.ShowError(message));
                    }
                });

                // Telemetry is written right after the task starts, so it is recorded whether or
                // not the filter later succeeds.
                SaveOpenWindowTelemetry("Obroty na kontach - otwarcie", 50, "Zapisy");
            }
            catch (Exception ex)
            {
                // Only failures in the synchronous part land here: resolving services, opening the
                // view and preparing parameters. Errors inside the background task are reported by
                // the task itself.
                showMessage.ShowError(ex.Message);
            }
            finally
            {
                if (ownsUniqueId)
                    TryRemoveExecutingUniqueId(senderUniqueId);
            }
        }

        /// <summary>
        /// Creating the view first lets its InstanceNumber go into the title; for instance number 3
        /// the title ends in "(3)". OpenNewIfExists asks for a new view each time rather than
        /// reusing an open one.
        /// </summary>
        private Task<AccountingTurnoversTreeCardIndexView> ShowNewNumberedAccountingTurnoversCardIndexView()
        {
            var uniqueIdRegistry = _container.Resolve<IInstancesRegistry>(nameof(AccountingTurnoversTreeCardIndexView));

            var view = CreateView<AccountingTurnoversTreeCardIndexView>();

            return shellNavigator.ShowViewAsync(() => view, new FkOpenViewParams
            {
                OpenNewIfExists = true,
                Title = $"Obroty na kontach ({view.InstanceNumber})"
            });
        }

        /// <summary>
        /// Takes the XML of the records card index that matches the sender and registers parameters
        /// for the view id. It then reads them back as a typed parameter DTO.
        /// </summary>
        private AccountingTurnoverParameters PrepareAccountingTurnoversParameters(object sender, IAccountingTurnoversCardIndexFilterManager accountingTurnoversCardIndexFilterManager, IUniqueElement uid)
        {
            var xDocumentAccountingTurnovers = FindAccountingRecordsCardIndexForSender(sender).GetXDocument();
            accountingTurnoversCardIndexFilterManager.CreateParametersFromRecordsFor(uid, xDocumentAccountingTurnovers);

            return _container.Resolve<IMetadataDTOFactory>().CreateFromData<AccountingTurnoverParameters>(accountingTurnoversCardIndexFilterManager.GetParametersFor(uid));
        }

        /// <summary>
        /// Pairs the filter string with the target view's id in one event. It publishes on the
        /// calling thread, which in both callers here is the UI dispatcher.
        /// </summary>
        private void SetAccountingTurnoversFilter(IUniqueElement uid, string filterString)
        {
            _container.Resolve<IEventAggregator>()
                .GetEvent<PubSubEvent<UniqueFilterAppliedEvent<ViewLayer.Interfaces.ViewModels.AccountingTurnoversTreeRow>>>()
                .Publish(new UniqueFilterAppliedEvent<ViewLayer.Interfaces.ViewModels.AccountingTurnoversTreeRow>(uid, filterString));
        }

        /// <summary>
        /// Print needs rows and no loading in progress. Unlike opening turnovers, it does not check
        /// that the grid has finished loading.
        /// </summary>
        private void CanExecutePrint(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var parentGrid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;
                if (parentGrid != null)
                {
                    e.CanExecute = parentGrid.TotalRowsCount > 0 && !IsLoadingCollection(e);
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }
        /// <summary>
        /// Looks up the print operation configured for this routed command and keeps it in the
        /// printOperation field. It adds the records filter manager to the command's sources and
        /// runs the operation with those sources. Nothing happens when the operation, its parameter
        /// or the incoming parameter is missing.
        /// </summary>
        private void PrintExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveAccountWindowsButtonTelemetry(10, "Wydruk", false);
            var commandParam = e.Parameter as CardIndexCommandParam;

            printOperation = FindPrintOperation((RoutedUICommand)e.Command);
            if (printOperation != null && printOperation.CommandParameter != null && commandParam != null)
            {
                var grid = (CardIndexGridControl)commandParam.Sources.FirstOrDefault(s => s is CardIndexGridControl);
                var filterManager = _container.Resolve<IAccountingRecordsCardIndexFilterManager>();
                if(grid != null)
                    grid.GetSortColumnsDescriptions();


                commandParam.Sources.Add(filterManager);

                ((CardIndexCommandParam)printOperation.CommandParameter).SetSources(commandParam.Sources);
                printOperation.Command.Execute(printOperation.CommandParameter);
            }
        }

        /// <summary>
        /// Same gate as print: rows present and no loading in progress.
        /// </summary>
        private void CanExecuteExportToExcel(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var parentGrid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;
                if (parentGrid != null)
                {
                    e.CanExecute = parentGrid.TotalRowsCount > 0 && !IsLoadingCollection(e);
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Builds the export title from the filter parameters of the sending control. The title is
        /// made of the account list, the period, an optional amount range, the buffer flag and the
        /// financial-result flag. The grid is then exported under that title.
        /// </summary>
        private void ExportRecordsToExcelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var exp = (e.Parameter as CardIndexCommandParam)?.GetInterface<IExport>();

            var filterManager = _container.Resolve<IAccountingRecordsCardIndexFilterManager>();

            IMetadataDTOFactory dtoFactory = _container.Resolve<IMetadataDTOFactory>();
            // When the sender is not a CardIndexControl, control is null and the parameters are
            // requested for null.
            var control = sender as CardIndexControl;

            AccountingRecordParameters dto = dtoFactory.CreateFromData<AccountingRecordParameters>(filterManager.GetParametersFor(control));

            // The account parameter holds names separated by semicolons.
            string[] accountNames = dto.Account.Value.ToString().Split(';');
            // With more than 10 accounts, index is the character position where the 11th name
            // starts, just after the first ten names and their separators. With 10 or fewer,
            // index is the count of names, which is at most 10, so the check below never
            // truncates. For example, 12 names cut the title before the 11th name and append
            // "[...]".
            int index = accountNames.Length > 10 ? string.Join(";", accountNames, 0, 10).Length + 1 : accountNames.Length;
            // For "A;B", index is 2, so the full account text is used. Both dates are parsed from
            // their string form and printed in the current culture's short date format.
            string title = $"Zapisy_{(index > 10 ? dto.Account.Value.ToString().Substring(0, index) + "[...]" : dto.Account.Value.ToString())}_{DateTime.Parse(dto.PeriodFrom.Value.ToString()).ToShortDateString()}-{DateTime.Parse(dto.PeriodTo.Value.ToString()).ToShortDateString()}";
            // The amount range is added only when both bounds are non-zero. A range with a zero at
            // either end is left out of the title.
            if (dto.AmountFrom.Value != 0 && dto.AmountTo.Value != 0)
            {
                title += $"_{dto.AmountFrom.Value.ToString()}-{dto.AmountTo.Value.ToString()}";
            }
            title += $"_Bufor-{(dto.Buffer.Value ? "oznaczony" : "nieoznaczony")}";
            title += $"_RZiS-{(dto.AddAmountsAccountedForFinancialResultAccount.Value ? "doliczony" : "niedoliczony")}";
            // Each "?" becomes one fixed word and each "*" another. Neither replacement contains a
            // wildcard, so the result contains neither character.
            if(title.Contains("*") || title.Contains("?"))
            {
                title = title.Replace("?", "_Pojedyncza-zmienna");
                title = title.Replace("*", "Wszystkie");
            }
              
            // When the parameter exposes no IExport, the title is built but nothing is exported.
            exp?.ExportGridDataToExcel(title, false);
        }

        /// <summary>
        /// Reads the current row through the async grid's thread-safe proxy. The command is enabled
        /// only when the row's HasEdp text matches the marker exactly and the grid is not loading.
        /// A null anywhere in the chain compares null with the marker, which gives false.
        /// </summary>
        private void CanShowEDP(object sender, CanExecuteRoutedEventArgs e)
        {

            var commandParam = e?.Parameter as CardIndexCommandParam;
            var grid = commandParam?.Parent as CardIndexGridControl;
            var cell = grid?.CurrentItem as ReadonlyThreadSafeProxyForObjectFromAnotherThread;
            bool? hasEdp = (cell?.OriginalRow as AccountingRecordsCardIndexDTO)?.HasEdp == "Wpis EDP";
            e.CanExecute = hasEdp == true && !IsLoadingCollection(e);
        }

        /// <summary>
        /// The first branch handles the menu-operation parameter type and the second the plain
        /// card-index parameter. Both read the current row outside the try, so a missing grid or
        /// row throws to the caller. Both open the EDP entries form filtered to the row's document,
        /// year and settlement ids.
        /// </summary>
        private void ShowEDPExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexOperationCommandParam)
            {

                var commandParam = e.Parameter as CardIndexOperationCommandParam;
                var grid = commandParam.Parent as CardIndexGridControl;
                var cell = grid.CurrentItem as ReadonlyThreadSafeProxyForObjectFromAnotherThread;
                AccountingRecordsCardIndexDTO dto = (cell.OriginalRow as AccountingRecordsCardIndexDTO);
                try
                {
                    _container.Resolve<AccountingRecordsCardIndexViewModel>();


                    var args = new OpenEditFormArgs("EdpEntriesCardIndexView")
                    {
                        FilterString = $@"[DocumentId] = {dto.DocumentId}  AND [YearId] = {dto.YearId}  AND [IdForSettlement] = {dto.IdForSettlement}"
                    };
                    cardIndexFormsNavigator.OpenForm(args);


                }
                catch (Exception exc)
                {
                    showMessage.ShowError(exc.Message);
                }
            }
            else
            {
                var commandParam = e.Parameter as CardIndexCommandParam;
                var grid = commandParam.Parent as CardIndexGridControl;
                var cell = grid.CurrentItem as ReadonlyThreadSafeProxyForObjectFromAnotherThread;
                AccountingRecordsCardIndexDTO dto = (cell.OriginalRow as AccountingRecordsCardIndexDTO);
                try
                {
                    _container.Resolve<AccountingRecordsCardIndexViewModel>();


                    var args = new OpenEditFormArgs("EdpEntriesCardIndexView")
                    {
                        FilterString = $@"[DocumentId] = {dto.DocumentId}  AND [YearId] = {dto.YearId}  AND [IdForSettlement] = {dto.IdForSettlement}"
                    };
                    cardIndexFormsNavigator.OpenForm(args);


                }
                catch (Exception exc)
                {
                    showMessage.ShowError(exc.Message);
                }
            }
        }

        /// <summary>
        /// Copying is allowed whenever the grid is not loading, even when it has no rows.
        /// </summary>
        private void CanExecuteCopyToClipboard(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsLoadingCollection(e);
        }
        private void CopyToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var view = sender as CardIndexControl;

            // A sender that is not a CardIndexControl causes a NullReferenceException here.
            view.CopySelectedToClipboard();
        }

        private void CanExecuteRefresh(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                var parentGrid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;
                if (parentGrid != null)
                {
                    e.CanExecute = parentGrid.TotalRowsCount > 0 && !IsLoadingCollection(e);
                }
            }
            catch
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// The grid counts as loading while its loading panel is shown or its collection is
        /// refreshing. When no grid is found the result is false, so callers do not block the
        /// command for that reason.
        /// </summary>
        private bool IsLoadingCollection(CanExecuteRoutedEventArgs e)
        {
            bool isLoadingCollection = false;

            var parentGrid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>() as CardIndexGridControl;

            if (parentGrid != null)
            {
                isLoadingCollection = ((DataControlBase)parentGrid).ShowLoadingPanel || ((BaseGridControl)parentGrid).RefreshingCollection;
            }

            return isLoadingCollection;
        }

        /// <summary>
        /// Updates the records parameters in the background, then stores them on the dispatcher,
        /// builds the filter and applies it. The standard grid refresh runs afterwards whether or
        /// not this succeeded.
        /// </summary>
        private void AccountingRecordsRefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (!AuthorizeAccountingRecordsAccess())
                {
                    return;
                }

                ICardIndexGridLoadingPanel cardIndexGridLoadingPanel = null;
                if (e.Parameter is CardIndexCommandParam cmd)
                {
                    cardIndexGridLoadingPanel = cmd.GetInterface<ICardIndexGridLoadingPanel>();

                    if (cardIndexGridLoadingPanel != null)
                    {
                        cardIndexGridLoadingPanel.ShowLoadingPanel = true;
                    }
                }

                var control = sender as CardIndexControl;
                var cardIndexFilterManager = _container.Resolve<IAccountingRecordsCardIndexFilterManager>();
                // The XML is taken on the UI thread before Task.Run. It is passed to the
                // background update, and its text is what SetParametersFor stores afterwards.
                var xDocumentAccountingRecords = FindAccountingRecordsCardIndexForSender(sender).GetXDocument();

                Task.Run(() =>
                {
                    UpdateAccountingRecordsParameters(xDocumentAccountingRecords);
                }).ContinueWith(t =>
                {
                    string message = string.Empty;

                    try
                    {
                        if (t.IsFaulted)
                        {
                            // A faulted task wraps its error in an AggregateException; the message
                            // of the first inner exception is reported.
                            message = t.Exception.InnerException.Message;
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                cardIndexFilterManager.SetParametersFor(control, xDocumentAccountingRecords.ToString());

                                var filterString = cardIndexFilterManager.CreateFilterStringFor(control);
                                SetAccountingRecordsFilter(control, filterString);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                    finally
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            if (cardIndexGridLoadingPanel != null)
                            {
                                cardIndexGridLoadingPanel.ShowLoadingPanel = false;
                            }

                            // The grid's own refresh sits in the finally block, after the panel is
                            // hidden. The grid therefore reloads even when the parameter update or
                            // the filter fails.
                            CardIndexGridControlCommands.RefreshExecuted(sender, e);
                        });
                    }

                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        Application.Current.Dispatcher.Invoke(() => showMessage.ShowError(message));
                    }
                });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Preview is allowed whenever the grid is not loading.
        /// </summary>
        private void CanExecutePreview(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !IsLoadingCollection(e);
        }

        /// <summary>
        /// Does nothing without a command parameter or a registered IFkNavigator. A row with a
        /// document opens that document. A row without one shows a message whose text depends on
        /// whether the row comes from "BO".
        /// </summary>
        private void OpenDocumentExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            SaveAccountWindowsButtonTelemetry(10, "Dokument", false);
            var commandParam = e.Parameter as CardIndexCommandParam;
            if (commandParam == null || !_container.IsRegistered<IFkNavigator>())
            {
                return;
            }

            var fkNavigator = _container.Resolve<IFkNavigator>();

            var dto = GetAccountingRecordsRow(commandParam.CurrentItem);
            if (dto != null)
            {
                if (HasDocument(dto))
                {
                    // A Source of "B" selects Business; any other value, null included, selects
                    // Tax.
                    fkNavigator.OpenDocument((int)dto.YearId, dto.Source == "B" ? BalanceTypes.Business : BalanceTypes.Tax, dto.DocumentId, dto.IdForSettlement);
                }
                else
                {
                    showMessage.ShowError($"Wskazany zapis pochodzi z {(IsBO(dto) ? "bilansu otwarcia" : "obrotów rozpoczęcia")}.", APPLICATION_MESSAGE_TITLE, this);
                }
            }
        }

        /// <summary>
        /// Async grid rows arrive wrapped in a proxy, so the original row is unwrapped first. Plain
        /// objects are cast directly, and anything of another type gives null.
        /// </summary>
        private AccountingRecordsCardIndexDTO GetAccountingRecordsRow(object obj)
        {
            var cell = obj as ReadonlyThreadSafeProxyForObjectFromAnotherThread;
            return (cell != null ? cell.OriginalRow : obj) as AccountingRecordsCardIndexDTO;
        }

        /// <summary>
        /// A DocumentId of zero or less means the row has no source document.
        /// </summary>
        private bool HasDocument(AccountingRecordsCardIndexDTO dto)
        {
            return dto.DocumentId > 0;
        }

        private bool IsBO(AccountingRecordsCardIndexDTO dto)
        {
            return dto.Document == "BO";
        }

        private bool IsOR(AccountingRecordsCardIndexDTO dto)
        {
            return dto.Document == "OR";
        }
        #endregion
        #endregion

        #region Commands
        /// <summary>
        /// Each call adds another subscription, so the handler and the menu entries it adds would
        /// run once per call.
        /// </summary>
        private void AccountingRecordsRegisterMenuOperations()
        {
            cardIndexMenuOperationsRegister.MenuOperationsNeeded += CardIndexMenuOperationsRegister_OperationList;
        }
        private void AccountingRecordsRegisterCardIndexPlugins()
        {
            _container.RegisterMultipleUniqueFiltersSideBar<AccountingRecordsCardIndexDTO>(true, false);
        }


        /// <summary>
        /// Runs for every card index that asks for menu operations. For "Kontakty" it records
        /// page-view telemetry and adds nothing. Every other card index gets four operations, two
        /// under "Zapisy" and two under "Operacje".
        /// </summary>
        private void CardIndexMenuOperationsRegister_OperationList(object sender, MenuOperationsNeededEventArgs e)
        {
            if (e.CardIndexName == "Kontakty")
            {
                TelemetryTrackPageView(1, "Kontakty - otwarcie", "", "");
                return;
            }
            e.MenuOperations.Add(new CardIndexMenuOperation("Zapisy~/!Otwórz puste okno"
                                       , null
                                       , new DelegateCommand<CardIndexOperationCommandParam>(OpenEmptyRecordsWindowExecuted, (obj) => true)
                                       , 1, null, 1));

            e.MenuOperations.Add(new CardIndexMenuOperation("Zapisy~/!Otwórz duplikat okna"
                                           , null
                                           , new DelegateCommand<CardIndexOperationCommandParam>(OpenDuplicateRecordsWindowExecuted, (canExecute) => true)
                                           , 2, null, 2));
            e.MenuOperations.Add(new CardIndexMenuOperation("Operacje~/!Wstaw do EDP"
                                           , null
                                           , new DelegateCommand<CardIndexOperationCommandParam>(OpenEDPEntriesMenuExecuted, CanExecuteMenuOpenEDPEntries)
                                           , 1, null, 1));
            e.MenuOperations.Add(new CardIndexMenuOperation("Operacje~/!Nadaj transakcje"
                                           , null
                                           , new DelegateCommand<CardIndexOperationCommandParam>(SubmitTransactionsMenuExecuted, CanExecuteMenuSubmitTransactions)
                                           , 2, null, 2));
        }

        /// <summary>
        /// Resolves the view lazily inside the factory and always requests a new one. Exceptions
        /// thrown while starting to show it are displayed as an error.
        /// </summary>
        private void OpenDuplicateRecordsWindowExecuted(CardIndexOperationCommandParam obj)
        {
            try
            {
                shellNavigator.ShowViewAsync(() => _container.Resolve<AccountingRecordsCardIndexView>(), new FkOpenViewParams
                {
                    OpenNewIfExists = true,
                    Title = "Zapisy na kontach"
                });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Opens a view in exactly the same way as the duplicate operation: a new records view with
        /// the same title.
        /// </summary>
        private void OpenEmptyRecordsWindowExecuted(CardIndexOperationCommandParam obj)
        {
            try
            {
                shellNavigator.ShowViewAsync(() => _container.Resolve<AccountingRecordsCardIndexView>(), new FkOpenViewParams
                {
                    OpenNewIfExists = true,
                    Title = "Zapisy na kontach"
                });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }
        /// <summary>
        /// Enabled only when a grid can be found through the parameter and at least one of its rows
        /// is selected. A null parameter gives no grid and therefore false.
        /// </summary>
        private bool CanExecuteMenuSubmitTransactions(CardIndexOperationCommandParam arg)
        {
            var grid = ((CardIndexCommandParam)arg)?.GetInterface<ICardIndexGrid>();

            if (grid == null)
            {
                return false;
            }

            return grid.SelectedRowsCount > 0;
        }
        #endregion
    }
}
