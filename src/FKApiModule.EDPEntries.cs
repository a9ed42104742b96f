/*
 * Connects the EDP entries card index to the shell and handles its commands. It registers command
 * plugins for the EDPEntryCardIndexDTO grid and binds each routed command to an execute handler
 * and a can-execute handler through shellNavigator. Add, copy and delete, and the filtered open
 * path when it carries an entry context, first check the DEK_WYJ permission. Add, copy and edit
 * all end in OpenEditEDPEntryWindow, which hands the row context to the edit view together with
 * the paymentDate and patternDate fields last set by EDPEntriesWithFilterExecuted. The preview and
 * settlement handlers act only when an IFkNavigator is registered in the container, and a logoff
 * handler clears the metadata view pool.
 */
using AutoMapper;
using DevExpress.Xpf.Grid;
using Microsoft.Extensions.Logging;
using Prism.Commands;
using Prism.Modularity;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.Data;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Providers;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Properties;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;

using DTO = Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.Module
{
    using App = Sage.PL.App.Interfaces;

    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// Registers the grid's command plugins by caption, icon, routed command, two boolean
        /// lambdas and an optional gesture. Edit, copy, the separator, document and settlement
        /// document pass false then true, while add, delete, copy, refresh and print pass true then
        /// false. Copy is therefore registered twice: once without an icon and once with
        /// CopyDocumentIcon and Ctrl+K. Edit also takes a left double-click gesture, and export is
        /// registered as a plugin with a vertical menu.
        /// </summary>
        private void EDPEntriesRegisterRoutedUICommands()
        {
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Edytuj", "", EDPEntriesUICommands.EditDetails, () => false, () => true, new MouseGesture(MouseAction.LeftDoubleClick));
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Kopiuj", "", EDPEntriesUICommands.CopyRecord, () => false, () => true);
            _container.RegisterCommandPluginSeparator<EDPEntryCardIndexDTO>("Separator1", "-", "", EDPEntriesUICommands.Separator, () => false, () => true);
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Dokument", "", EDPEntriesUICommands.ShowPreview, () => false, () => true);
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Dokument rozliczający", "", EDPEntriesUICommands.ShowSettlementDocument, () => false, () => true);
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Dodaj", "AddIcon2", EDPEntriesUICommands.AddNewRecord, () => true, () => false, new KeyGesture(Key.N, ModifierKeys.Control));
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Usuń", "DeleteIcon", EDPEntriesUICommands.DeleteRecord, () => true, () => false, new KeyGesture(Key.S, ModifierKeys.Control));
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Kopiuj", "CopyDocumentIcon", EDPEntriesUICommands.CopyRecord, () => true, () => false, new KeyGesture(Key.K, ModifierKeys.Control));
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Odśwież", "RefreshIcon2", CardIndexGridControlCommands.Refresh, () => true, () => false, new KeyGesture(Key.F5));
            _container.RegisterCommandPlugin<EDPEntryCardIndexDTO>("Wydruk", "PrintIcon", EDPEntriesUICommands.PrintRecords, () => true, () => false, new KeyGesture(Key.P, ModifierKeys.Control));
            _container.RegisterCommandPluginWithMenu<EDPEntryCardIndexDTO>("Eksport", "ExportIcon", Orientation.Vertical, "EDPExport07", "Eksport");
        }

        /// <summary>
        /// Binds each routed command to its handlers. Add, print and export are always enabled. The
        /// other commands depend on the current row or on the grid's selection count.
        /// </summary>
        private void EDPEntriesRegisterRoutedUICommandsHandlers()
        {
            shellNavigator.RegisterCommand(EDPEntriesUICommands.AddNewRecord, EDPEntriesAddNewRecordExecuted, (sender, e) => e.CanExecute = true);
            shellNavigator.RegisterCommand(EDPEntriesUICommands.DeleteRecord, EDPEntriesDeleteRecordExecuted, EDPEntriesCanExecuteDeleteRecord);
            shellNavigator.RegisterCommand(EDPEntriesUICommands.CopyRecord, EDPEntriesCopyRecordExecuted, EDPEntriesCanExecuteCopyRecord);
            shellNavigator.RegisterCommand(EDPEntriesUICommands.EditDetails, EDPEntriesEditDetailsExecuted, EDPEntriesCanExecuteEditDetails);
            shellNavigator.RegisterCommand(EDPEntriesUICommands.PrintRecords, EDPEntriesExportGridDataToPdfExecuted, (sender, e) => e.CanExecute = true);
            shellNavigator.RegisterCommand(EDPEntriesUICommands.Export, EDPEntriesExportGridDataToExcelExecuted, (sender, e) => e.CanExecute = true);
            shellNavigator.RegisterCommand(EDPEntriesUICommands.ShowPreview, EDPEntriesShowPreviewExecuted, EDPEntriesCanExecuteShowPreview);
            shellNavigator.RegisterCommand(EDPEntriesUICommands.ShowSettlementDocument, EDPEntriesShowSettlementDocumentExecuted, EDPEntriesCanExecuteShowSettlementDocument);
        }

        private void _cardIndexMenuOperationsRegister_MenuOperationsNeeded(object sender, MenuOperationsNeededEventArgs e)
        {
            // Both menu items share CanExecuteEksportToExcel, which returns true in every case, so
            // both are always enabled. The BI item only shows a licence error, and the two entries
            // differ in their last argument, 1 and 2.
            e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!Do Excela", null, new DelegateCommand<CardIndexOperationCommandParam>(EksportToExcelExecuted, CanExecuteEksportToExcel), 1));
            e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!Do BI", null, new DelegateCommand<CardIndexOperationCommandParam>(FunctionalityNotAvailableExecuted, CanExecuteEksportToExcel), 2));
        }

        private void FunctionalityNotAvailableExecuted(CardIndexOperationCommandParam obj)
        {
            _showMessage.ShowMessage("Brak licencji na moduł BI", "BI", PossibleResults.OK, MessageType.Error, MessageResult.OK, null);
        }

        /// <summary>
        /// Ignores its parameter, so the Excel menu item is enabled even when no parameter is
        /// passed.
        /// </summary>
        private bool CanExecuteEksportToExcel(CardIndexOperationCommandParam cardIndexCommandParam)
        {
            return true;
        }

        /// <summary>
        /// Does nothing when the parameter is null. It also does nothing when the parameter exposes
        /// no IExport, because the export call is null-conditional.
        /// </summary>
        private void EksportToExcelExecuted(CardIndexOperationCommandParam par)
        {
            if (par == null)
                return;

            var exporter = ((App.DTO.CardIndexCommandParam)par).GetInterface<IExport>();
            exporter?.ExportGridDataToExcel();
        }

        /// <summary>
        /// Checks the current user against a single right, DEK_WYJ, given for both product keys.
        /// When access is denied, it shows the missing-rights message unless showError is false.
        /// Every caller here uses the default, so the user always sees the error.
        /// </summary>
        private bool CheckEDPModificationPermissions(bool showError = true)
        {
            var hasPermissions = permissionsManager.VerifyAccess(loginService.CurrentUser, new[]
            {
                "{'Symfonia':'DEK_WYJ','SymfoniaERP':'DEK_WYJ'}"
            });

            if (!hasPermissions && showError)
            {
                showMessage.ShowError(Resources.NieMaszNadanychPraw);
            }

            return hasPermissions;
        }

        //wpisy EDP
        private void EDPEntriesExecuted()
        {
            try
            {
                // Opens the card index without a filter or entry context. Any exception is shown
                // to the user as an error message instead of propagating.
                shellNavigator.ShowViewAsync<EDPEntriesCardIndexView>(() => _container.Resolve<EDPEntriesCardIndexView>(),
                    new DTO.FkOpenViewParams() { Title = "EdpEntriesCardIndexView" });
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        private void EDPEntriesWithFilterExecuted(OpenEditFormArgs args)
        {
            try
            {
                // Result waits for the view so that its controls can be looked up right away. A
                // null view means nothing was opened, and the rest of the setup is skipped.
                var view = shellNavigator.ShowViewAsync<EDPEntriesCardIndexView>(() => CreateView<EDPEntriesCardIndexView>(),
                    new DTO.FkOpenViewParams() { Title = "Wpisy EDP" }).Result;

                if (view == null)
                    return;

                var cardIndexControl = view.FindName(nameof(CardIndexControl)) as CardIndexControl;

                // Applies a filter only when the arguments carry a non-empty filter string.
                if (!string.IsNullOrEmpty(args.FilterString))
                    cardIndexControl.SetActiveFilter(args.FilterString);

                var viewModel = (EDPEntriesCardIndexViewModel)cardIndexControl.DataContext;

                // entryContext stays null unless at least one named parameter matches a public
                // property of EDPEntryCardIndexDTO, so SetEDPContext may receive null.
                EDPEntryCardIndexDTO entryContext = null;
                foreach (var param in args.NamedParams)
                {
                    if (param.Key.Equals(nameof(viewModel.OpenNewEDPEntry)))
                        viewModel.OpenNewEDPEntry = Convert.ToBoolean(param.Value);

                    // A key can both set OpenNewEDPEntry and fill a DTO property if the DTO has a
                    // property with that name. Keys that match neither are ignored.
                    var propertyInfo = typeof(EDPEntryCardIndexDTO).GetProperty(param.Key);
                    if (propertyInfo != null)
                    {
                        if (entryContext == null)
                            entryContext = new EDPEntryCardIndexDTO();

                        // Nullable properties are converted to their underlying type, because
                        // Convert.ChangeType cannot target Nullable<T>. For example, the value "5"
                        // for an int? property becomes the int 5. The invariant culture means
                        // decimal strings must use a dot, as in "1.5". A null value assigns null.
                        var targetType = Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType;
                        var value = param.Value == null ? null : Convert.ChangeType(param.Value, targetType, NumberFormatInfo.InvariantInfo);
                        propertyInfo.SetValue(entryContext, value, null);
                    }
                }

                viewModel.SetEDPContext(entryContext);

                // Both dates are parsed with the current culture. A missing or unparsable value
                // resets the field to null, so a date from an earlier call is not carried over.
                // OpenEditEDPEntryWindow reads these fields for every later add, edit or copy.
                if (args.HasParam("PaymentDate") && DateTime.TryParse(args["PaymentDate"].ToString(), out var paymentDateValue))
                    paymentDate = paymentDateValue;
                else
                    paymentDate = null;

                if (args.HasParam("PatternDate") && DateTime.TryParse(args["PatternDate"].ToString(), out var patternDateValue))
                    patternDate = patternDateValue;
                else
                    patternDate = null;

                // The view is already open at this point, so a failed permission check only stops
                // the automatic opening of a new entry.
                if (viewModel.HasEDPContext)
                {
                    if (!CheckEDPModificationPermissions())
                        return;

                    if (viewModel.OpenNewEDPEntry)
                    {
                        AddNewEDPEntry(viewModel);
                    }
                }
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        private void EDPEntriesAddNewRecordExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!CheckEDPModificationPermissions())
                return;

            // With no card index parameter, or no IEDPContextHolder on it, contextHolder is null
            // and an empty entry is opened.
            var contextHolder = (e.Parameter as App.DTO.CardIndexCommandParam)?.GetInterface<IEDPContextHolder>();
            AddNewEDPEntry(contextHolder);
        }

        private void AddNewEDPEntry(IEDPContextHolder contextHolder)
        {
            // Falls back to a blank DTO both when there is no holder and when the holder returns
            // no context.
            var context = contextHolder?.GetEDPContext() ?? new EDPEntryCardIndexDTO();
            OpenEditEDPEntryWindow(context, "Dodawanie wpisu EDP");
        }

        private void EDPEntriesCanExecuteEditDetails(object sender, CanExecuteRoutedEventArgs e)
        {
            var parameter = e.Parameter as App.DTO.CardIndexCommandParam;
            // Returning early leaves CanExecute at its default of false, so edit stays disabled
            // while IFkNavigator is not registered, even though editing itself does not use it.
            if (parameter == null || !_container.IsRegistered<IFkNavigator>())
                return;

            var item = GetEDPEntriesRow(parameter.CurrentItem);
            e.CanExecute = item != null;
        }

        private void EDPEntriesEditDetailsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var item = GetEDPEntriesRow((e.Parameter as App.DTO.CardIndexCommandParam)?.CurrentItem);
            OpenEditEDPEntryWindow(item, "Edycja wpisu EDP");
        }

        private void EDPEntriesCanExecuteDeleteRecord(object sender, CanExecuteRoutedEventArgs e)
        {
            var grid = (e.Parameter as App.DTO.CardIndexCommandParam)?.GetInterface<App.Lists.ICardIndexGrid>();
            // Enabled when at least one row is selected. A missing grid gives null > 0, which is
            // false.
            e.CanExecute = grid?.SelectedRowsCount > 0;
        }

        private void EDPEntriesDeleteRecordExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!CheckEDPModificationPermissions())
                return;

            // Only a Yes answer deletes anything. Any other answer leaves the rows and the
            // selection untouched.
            var messageResult = showMessage.ShowQuestion("Czy na pewno usunąć wybrane wpisy?", "Usuwanie wpisów", sender);
            if (messageResult == MessageResult.Yes)
            {
                var param = e.Parameter as App.DTO.CardIndexCommandParam;

                if (param == null)
                    return;

                // Builds a subquery over the Id column from the command parameter and deletes the
                // matching entries in one repository call.
                var query = param.PrepareSqlSubquery(true, nameof(EDPEntryCardIndexDTO.Id));
                edpEntriesRepository.Delete(query);

                // Announces the deletion under "TABEXC" so that subscribers can update. The
                // selection is then cleared because the selected rows no longer exist.
                basUpdateSubscription.Publish("TABEXC", 0, App.BasUpdate.OperationType.Delete);

                param.GetInterface<App.Lists.ICardIndexGrid>()?.ClearSelection();
            }
        }

        //do wydruku
        private void EDPEntriesExportGridDataToPdfExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var param = e.Parameter as App.DTO.CardIndexCommandParam;

            // Passes the grid's sources to the print operation's own parameter and runs its
            // command. Nothing happens while printOperation or its parameter is unset, or when no
            // card index parameter was sent.
            if (printOperation?.CommandParameter != null && param != null)
            {
                ((App.DTO.CardIndexCommandParam)printOperation.CommandParameter).SetSources((List<object>)param.Sources);
                printOperation.Command.Execute(printOperation.CommandParameter);
            }
        }

        private void EDPEntriesExportGridDataToExcelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var param = e.Parameter as App.DTO.CardIndexCommandParam;
            // Behaves like the menu export: no exporter on the parameter means no action.
            var exporter = param?.GetInterface<IExport>();

            if (exporter == null)
                return;

            exporter.ExportGridDataToExcel();
        }

        private void EDPEntriesCanExecuteShowPreview(object sender, CanExecuteRoutedEventArgs e)
        {
            var parameter = e.Parameter as App.DTO.CardIndexCommandParam;
            if (parameter == null || !_container.IsRegistered<IFkNavigator>())
                return;

            var item = GetEDPEntriesRow(parameter.CurrentItem);
            // Enabled for a current row whose StatusId is not 2. The execute handler repeats this
            // test and warns if it fails.
            e.CanExecute = item != null && item.StatusId != 2;
        }

        private void EDPEntriesShowPreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var parameter = e.Parameter as App.DTO.CardIndexCommandParam;
            if (parameter == null || !_container.IsRegistered<IFkNavigator>())
                return;

            var navigator = _container.Resolve<IFkNavigator>();

            var item = GetEDPEntriesRow(parameter.CurrentItem);

            if (item != null && item.StatusId != 2)
            {
                // Year and document id default to 0 when missing. The second argument is 1 when
                // the Status text equals "bufor", and 0 otherwise.
                navigator.OpenDocument((int)(item.YearId ?? 0), item.Status == "bufor" ? 1 : 0, item.DocumentId ?? 0);
                return;
            }

            // Reached when there is no current row or the row's StatusId is 2.
            showMessage.ShowWarning("Brak dokumentu dla wybranego wpisu EDP.");
        }

        private void EDPEntriesCanExecuteCopyRecord(object sender, CanExecuteRoutedEventArgs e)
        {
            var grid = (e.Parameter as App.DTO.CardIndexCommandParam)?.GetInterface<App.Lists.ICardIndexGrid>();
            // Enabled only when exactly one row is selected. A missing grid compares null to 1 and
            // gives false.
            e.CanExecute = grid?.SelectedRowsCount == 1;
        }

        private void EDPEntriesCopyRecordExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!CheckEDPModificationPermissions())
                return;

            // Takes the first selected visible item, not the current item used by edit and
            // preview.
            var itemsProvider = (e.Parameter as App.DTO.CardIndexCommandParam)?.GetInterface<App.Lists.ISelectedVisibleItemsProvider>();
            var item = GetEDPEntriesRow(itemsProvider?.FirstSelectedVisibleItem);
            if (item != null)
            {
                // Resetting Id to 0 makes the edit window treat the copy as a new entry, and the
                // status is reset to unconfirmed whatever status the source row had. Both are set
                // on a copy of the row, so the grid's row keeps its own id and status.
                item = item.Clone();
                item.Id = 0;
                item.StatusId = (byte)PatternDocumentStatusTypes.Unconfirmed;

                OpenEditEDPEntryWindow(item, "Dodawanie wpisu EDP");
            }
        }

        private void EDPEntriesCanExecuteShowSettlementDocument(object sender, CanExecuteRoutedEventArgs e)
        {
            var parameter = e.Parameter as App.DTO.CardIndexCommandParam;
            if (parameter == null || !_container.IsRegistered<IFkNavigator>())
                return;

            var item = GetEDPEntriesRow(parameter.CurrentItem);
            // A missing row or id yields 0, which disables the command.
            var documentId = item?.ExchangeDifferenceDocumentId ?? 0;
            e.CanExecute = documentId > 0;
        }

        private void EDPEntriesShowSettlementDocumentExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var parameter = e.Parameter as App.DTO.CardIndexCommandParam;
            if (parameter == null || !_container.IsRegistered<IFkNavigator>())
                return;

            var navigator = _container.Resolve<IFkNavigator>();

            var item = GetEDPEntriesRow(parameter.CurrentItem);
            var documentId = item?.ExchangeDifferenceDocumentId ?? 0;
            var documentPosNum = item?.ExchangeDifferenceDocumentPosNum ?? 0;

            // Adds the StatusId test that can-execute lacks. A row with StatusId 2 and a positive
            // settlement id enables the command but ends in the warning.
            if (item != null && item.StatusId != 2 && documentId > 0)
            {
                // Unlike preview, the second argument here comes from StatusId == 1 rather than
                // from the Status text, and the position number within the document is also
                // passed.
                navigator.OpenDocument((int)(item.YearId ?? 0), item.StatusId == 1 ? 1 : 0, documentId, documentPosNum);
                return;
            }

            showMessage.ShowWarning("Brak dokumentu rozliczającego dla wybranego wpisu EDP.");
        }

        private void OpenEditEDPEntryWindow(EDPEntryCardIndexDTO context, string title)
        {
            // The view is resolved and given its context inside the factory, so the context and
            // the two date fields are in place before the view is shown. Every edit window uses a
            // fixed 700×630 size.
            shellNavigator.ShowViewAsync(
                 () =>
                 {
                     var view = _container.Resolve<EditEDPEntryView>();
                     view.ViewModel.SetEDPContext(context, paymentDate, patternDate);
                     return view;
                 },
                 new DTO.FkOpenViewParams()
                 {
                     Size = new Size(700, 630),
                     Title = title
                 });
        }

        private void InitializeCache()
        {
            // Paired with PostInitializeCache. This subscription clears the view pool that
            // PostInitializeCache registers.
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void PostInitializeCache()
        {
            RegisterViewPool();
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            try
            {
                // Errors are logged, not rethrown, so a failure while clearing does not interrupt
                // logoff.
                _metadataViewPool?.Clear("");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.ToString());
            }
        }

        /// <summary>
        /// Returns a new list each call with two names; nameof(Contractor) yields the text
        /// "Contractor".
        /// </summary>
        private static List<string> GetViewPoolDataNames()
        {
            return new List<string>
            {
                nameof(Contractor),
                "ContactPerson"
            };
        }
    }
}
