/*
 * Sets up the declarations list of the module and the registrations for EDP entries.
 * DeclarationsRegisterRoutedUICommands adds the toolbar and gesture plugins for the list rows and
 * registers its filter types in the Unity container. DeclarationsRegisterRoutedUICommandsHandlers
 * pairs each of those routed commands with an executed and a can-execute handler through
 * shellNavigator. The handlers unwrap the current or selected row with GetDeclarationsRow. They
 * then pass the work to IFkNavigator, the note service, the cloud service or
 * _declarationsUIService, checking access rights before the JPK and e-declaration views.
 * RegisterEDPStuff registers the EDP entries types, stores the menu register and message service,
 * and then runs the EDP helper registrations.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.Data.Async.Helpers;
using Prism.Commands;
using Prism.Modularity;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.Common.Application;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Common.Tools;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.FK.Api.ViewLayer.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Sage.PL.Navigation.Interfaces;
using Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.FK.Api.Module
{
    public partial class FKApiModule : IModule, IPostInitializableModule
    {
        private void DeclarationsRegisterRoutedUICommands()
        {
            // The same commandValueSource_NewDeclaration passed here is the one whose ShowMenu is
            // called by NewDeclarationExecuted when no row is under the cursor.
            _container.RegisterCommandPluginWithCommandAndMenu<DeclarationsCardIndexDTO>("_Nowa", "AddIcon2", "",
                "Nowa", DeclarationsUICommands.NewDeclaration, null, commandValueSource_NewDeclaration);
            _container.RegisterCommandPlugin<DeclarationsCardIndexDTO>("Usuń", "DeleteIcon",
                DeclarationsUICommands.DeleteDeclarations, () => true, () => false);
            _container.RegisterCommandPlugin<DeclarationsCardIndexDTO>("Odśwież", "RefreshIcon2",
                CardIndexGridControlCommands.Refresh, () => true, () => false);
            // This is the only plugin here registered with a value source for its command,
            // commandValueSource_ViewEDetails.
            _container.RegisterCommandPluginWithValueSource<DeclarationsCardIndexDTO>("Pokaż e-Szczegóły",
                "EDocumentIcon", DeclarationsUICommands.ViewEDetails, () => true, () => true,
                commandValueSource_ViewEDetails);
            _container.RegisterCommandPlugin<DeclarationsCardIndexDTO>("Lista raportów JPK", "JpkListIcon",
                DeclarationsUICommands.ShowJPKList, () => true, () => false);

            _container.RegisterCommandPlugin<DeclarationsCardIndexDTO>("Lista e-Deklaracji", "EDocumentListIcon",
                DeclarationsUICommands.ShowEDeclarationstionsList, () => true, () => false);

            _container.RegisterCommandPlugin<DeclarationsCardIndexDTO>("eDeklaracje w Chmurze", "CloudEDeclarationNewIcon",
                DeclarationsUICommands.ShowCloudEDeclarationstionsList, () => true, () => false);

            // Alt+N is bound to the note command in addition to the plugin itself.
            _container.RegisterCommandPlugin<DeclarationsCardIndexDTO>("Notatka", "EDocumentIcon",
                DeclarationsUICommands.EditNote, () => false, () => true,
                new KeyGesture(Key.N, ModifierKeys.Alt));


            // Empty caption and icon. This plugin only binds ViewDeclaration to a left double
            // click and the Enter key on the list.
            _container.RegisterCommandPlugin<DeclarationsCardIndexDTO>("", "",
                DeclarationsUICommands.ViewDeclaration, () => false, () => false,
                new MouseGesture(MouseAction.LeftDoubleClick), new KeyGesture(Key.Enter));

         
            // Named registration, so this plugin can sit beside other ICardIndexPlugin
            // registrations for the same DTO type under the one interface.
            _container.RegisterType<
                ICardIndexPlugin<DeclarationsCardIndexDTO>,
                DeclarationsCardIndexTopPluginViewModel>("DeclarationsCardIndexTopPluginViewModel");

            // ContainerControlledLifetimeManager makes Unity hand out one shared filter manager
            // per container. The text service below has no lifetime manager, so Unity builds a new
            // one on each resolve.
            _container.RegisterType<IDeclarationsCardIndexFilterManager, DeclarationsCardIndexFilterManager>(
                new ContainerControlledLifetimeManager());
            _container
                .RegisterType<IDeclarationsCardIndexFilterTextService,
                    DeclarationsCardIndexFilterTextService>();
        }

        private void DeclarationsRegisterRoutedUICommandsHandlers()
        {
            // Each routed command from the plugin registrations is bound here to an executed
            // handler and a can-execute handler. A command with no binding here has no handler in
            // the shell.
            shellNavigator.RegisterCommand(DeclarationsUICommands.NewDeclaration, NewDeclarationExecuted,
                CanExecuteNewDeclaration);
            shellNavigator.RegisterCommand(DeclarationsUICommands.ViewDeclaration, ViewDeclarationExecuted,
                CanExecuteViewDeclaration);
            shellNavigator.RegisterCommand(DeclarationsUICommands.DeleteDeclarations, DeleteDeclarationsExecuted,
                CanExecuteDeleteDeclarations);
            shellNavigator.RegisterCommand(DeclarationsUICommands.ViewEDetails, ViewEDetailsExecuted,
                CanExecuteViewEDetails);
            shellNavigator.RegisterCommand(DeclarationsUICommands.ShowJPKList, ShowJPKListExecuted,
                CanExecuteShowJPKList);
            shellNavigator.RegisterCommand(DeclarationsUICommands.EditNote, EditNoteExecuted,
                CanEditNote);

            shellNavigator.RegisterCommand(DeclarationsUICommands.ShowEDeclarationstionsList, ShowEDeclarationsListExecuted,
                CanExecuteShowEDeclarationList);

            shellNavigator.RegisterCommand(DeclarationsUICommands.ShowCloudEDeclarationstionsList, ShowCloudEDeclarationsListExecuted,
                CanExecuteShowCloudEDeclarationsList);

        }
       
   
        /// <summary>
        /// Builds one "Nowa" menu entry per main declaration type, each wired to the same delegate
        /// command.
        /// </summary>
        private void CardIndexMenuOperationsRegister_MenuOperationsNeeded(object sender,
            MenuOperationsNeededEventArgs e)
        {
            // The order starts at 1 and rises by one per type. With three main types the entries
            // get orders 1, 2 and 3, in the order GetAllMainTypes returns them.
            var order = 1;
            foreach (var item in DeclarationTypesRepository.GetAllMainTypes())
            {
                // The type's Id is handed to the operation. The handler below opens a new
                // declaration using the CommandId of the parameter it receives.
                var menuOperation = new CardIndexMenuOperation(
                    $"Nowa~/!{item.Name}",
                    null,
                    new DelegateCommand<CardIndexOperationCommandParam>(this.NewDeclarationMenuExecuted,
                        this.CanExecuteMenuNewDeclaration), item.Id, null, order);
                e.MenuOperations.Add(menuOperation);
                order++;
            }
        }

        private bool CanExecuteMenuNewDeclaration(object param)
        {
            return true;
        }

        private void NewDeclarationMenuExecuted(CardIndexOperationCommandParam cardIndexCommandParam)
        {
            var fkNavigator = _container.Resolve<IFkNavigator>();
            // Resolved on each click, not cached. This method assumes IFkNavigator is registered,
            // unlike the routed handlers, which check first.
            fkNavigator.NewDeclaration(cardIndexCommandParam.CommandId);
        }

        /// <summary>
        /// Rows can arrive wrapped in a thread-safe proxy from the asynchronous list. The wrapped
        /// OriginalRow is tried first, then the object itself. The method returns null when neither
        /// is a DeclarationsCardIndexDTO, and every caller tests for that null.
        /// </summary>
        private DeclarationsCardIndexDTO GetDeclarationsRow(object obj)
        {
            return (obj as ReadonlyThreadSafeProxyForObjectFromAnotherThread)?.OriginalRow as
                    DeclarationsCardIndexDTO
                ?? obj as DeclarationsCardIndexDTO;
        }

        private void CanEditNote(object sender, CanExecuteRoutedEventArgs e)
        {
            // Returning early leaves CanExecute at its default of false, so the note command stays
            // disabled without a card index parameter or a registered IFkNavigator.
            if (!(e.Parameter is CardIndexCommandParam cardIndexCommandParam))
            {
                return;
            }

            if (!_container.IsRegistered<IFkNavigator>())
            {
                return;
            }

            var navigator = _container.Resolve<IFkNavigator>();
            var declaration = GetDeclarationsRow(cardIndexCommandParam.CurrentItem);
            // A row whose Id is 0 counts as having no declaration, so the note command is disabled
            // for it.
            e.CanExecute = declaration != null && (declaration.Id != 0);

        }

        private void EditNoteExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(e.Parameter is CardIndexCommandParam cardIndexCommandParam))
            {
                return;
            }

            if (!_container.IsRegistered<IFkNavigator>())
            {
                return;
            }
            // The early return above tests IFkNavigator, while the note itself goes through
            // INoteUIService.
            var noteUIService = _container.Resolve<INoteUIService>();
            var declaration = GetDeclarationsRow(cardIndexCommandParam.CurrentItem);
            if (declaration != null)
            {
                // The note dialog receives the pattern name, period and Id of the current row.
                noteUIService.ShowDeclarationNoteDialog(declaration.PatternDeclarationName, declaration.Period,
                    declaration.Id);
            }
        }

        private void CanExecuteNewDeclaration(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void NewDeclarationExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(e.Parameter is CardIndexCommandParam cardIndexCommandParam))
            {
                return;
            }

            if (!_container.IsRegistered<IFkNavigator>())
            {
                return;
            }

            var navigator = _container.Resolve<IFkNavigator>();
            var declaration = GetDeclarationsRow(cardIndexCommandParam.CurrentItem);
            // With a current row, a new declaration of that row's type opens directly. With no
            // row, the type menu from the value source is shown instead.
            if (declaration != null)
            {
                navigator.NewDeclaration(declaration.DeclarationType);
            }
            else
            {
                commandValueSource_NewDeclaration.ShowMenu();
            }
        }

        private void CanExecuteViewDeclaration(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!(e.Parameter is CardIndexCommandParam cardIndexCommandParam))
            {
                return;
            }

            if (!_container.IsRegistered<IFkNavigator>())
            {
                return;
            }

            var navigator = _container.Resolve<IFkNavigator>();
            var declaration = GetDeclarationsRow(cardIndexCommandParam.CurrentItem);
            // The same rule as CanEditNote: a current row with a non-zero Id is needed to open a
            // declaration.
            e.CanExecute = declaration != null && (declaration.Id != 0);

        }

        private void ViewDeclarationExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(e.Parameter is CardIndexCommandParam cardIndexCommandParam))
            {
                return;
            }

            if (!_container.IsRegistered<IFkNavigator>())
            {
                return;
            }

            var navigator = _container.Resolve<IFkNavigator>();

            var declaration = GetDeclarationsRow(cardIndexCommandParam.CurrentItem);
            if (declaration != null)
            {
                // Opening needs both the type and the Id, since the navigator is told which kind
                // of declaration to open.
                navigator.OpenDeclaration(declaration.DeclarationType, declaration.Id);
            }
        }

        private void CanExecuteViewEDetails(object sender, CanExecuteRoutedEventArgs e)
        {
            // E-details are enabled only when exactly one row is selected. With two or more, or
            // with no grid, CanExecute is false.
            var grid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>();
            if (grid != null && grid.SelectedRowsCount == 1)
            {
                var itemsProvider = (e.Parameter as CardIndexCommandParam)
                    ?.GetInterface<ISelectedVisibleItemsProvider>();
                var declaration = GetDeclarationsRow(itemsProvider?.FirstSelectedVisibleItem);

                // The selected row must carry an EDeclarationGuid. A missing row also gives null
                // here and disables the command.
                e.CanExecute = declaration?.EDeclarationGuid != null;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        private void ViewEDetailsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var itemsProvider = (e.Parameter as CardIndexCommandParam)
                ?.GetInterface<ISelectedVisibleItemsProvider>();
            var declaration = GetDeclarationsRow(itemsProvider?.FirstSelectedVisibleItem);

            if (declaration != null)
            {
                // The || binds tighter than ?:, so types 11 and 12 are checked against JPK report
                // access and every other type against e-declaration access. For example, type 12
                // without JPK rights shows the error, while type 3 depends only on e-declaration
                // rights.
                if (declaration.DeclarationType == 11 ||
                    declaration.DeclarationType == 12 ? !HasJPKReportsAccess() : !HasEDeclarationsAccess())
                {
                    showMessage.ShowError(Properties.Resources.NieMaszNadanychPraw);
                    return;
                }

                var fkNavigator = _container.Resolve<IFkNavigator>();
                // The guid is passed to the navigator as its string form.
                fkNavigator.ViewEDetails(declaration.DeclarationType, declaration.EDeclarationGuid.ToString());
            }
        }

        private void CanExecuteShowJPKList(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ShowJPKListExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Access is checked when the command runs, not in CanExecuteShowJPKList, so the button
            // stays enabled and a user without rights gets an error message.
            if (!HasJPKReportsAccess())
            {
                showMessage.ShowError(Properties.Resources.NieMaszNadanychPraw);
                return;
            }

            var fkNavigator = _container.Resolve<IFkNavigator>();
            fkNavigator?.ShowJPKList();
        }

        private void ShowEDeclarationsListExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Same pattern as the JPK list: always enabled, with rights checked on execute.
            if (!HasEDeclarationsAccess())
            {
                showMessage.ShowError(Properties.Resources.NieMaszNadanychPraw);
                return;
            }

            var fkNavigator = _container.Resolve<IFkNavigator>();
            fkNavigator?.ShowEDeclarationsList();
        }

        private void CanExecuteShowEDeclarationList(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CanExecuteShowCloudEDeclarationsList(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ShowCloudEDeclarationsListExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Any exception from resolving or using the cloud service is reported with its message
            // under the cloud error caption, so it never leaves the handler.
            try
            {
                var cloudEDeclarationsUIService = _container.Resolve<ICloudEDeclarationsUIService>();
                cloudEDeclarationsUIService.ShowCloudEDeclarationsList();

            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.GetMessage(), Properties.Resources.CloudEDeclarationError);

            }
        }

        private void DeleteDeclarationsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
           
                // The grid comes from the command parameter and is null when the parameter is not
                // a CardIndexCommandParam.
                var grid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>();
            try
            {
                // A missing grid is thrown into the catch block below, so the user sees the
                // deletion error message instead of nothing happening.
                if (grid == null)
                {
                    throw new Exception();

                }


                // Deleting is limited to 100 selected rows. Selecting 101 shows the error and
                // deletes nothing, while 100 goes ahead.
                if (grid != null && (grid.SelectedRowsCount) > 100)
                {
                    showMessage.ShowError(Properties.Resources.UsuwanieDeklaracjiNieZostanieWykonane, Properties.Resources.UsuwanieDeklaracji);
                    return;
                }
                var declarationsIds = new List<int>();
                            // UseSelectedRowsId supplies the selected ids to the callback, which
                            // gathers them into one list for a single delete call.
                            grid.UseSelectedRowsId((en) =>
                 {
                     declarationsIds.AddRange(en);
                 
             });

                // The selection is cleared only when the delete was not aborted. An aborted delete
                // keeps the rows selected.
                if (!_declarationsUIService.DeleteDeclarations(declarationsIds).Aborted)
                {
                    grid?.ClearSelection();
                }
            }
            catch (Exception ex)
            {
                // The error text is the deletion error resource followed directly by the exception
                // message.
                showMessage.ShowError(Properties.Resources.BladUsuwaniaDeklaracji + ex.GetMessage(),
                    Properties.Resources.UsuwanieDeklaracji);
            }
        }

        private void CanExecuteDeleteDeclarations(object sender, CanExecuteRoutedEventArgs e)
        {
            var grid = (e.Parameter as CardIndexCommandParam)?.GetInterface<ICardIndexGrid>();
            // With no grid the lifted comparison null > 0 is false, so the command is disabled.
            // With one or more selected rows it is enabled.
            e.CanExecute = grid?.SelectedRowsCount > 0;
        }

        private void ShowDeclarationsCardIndexViewExecuted()
        {
            try
            {
                // The e-details tooltip is set before the view is requested, so the toolbar text
                // is in place when the list opens.
                SetToolbarViewEDetailsButtonTooltip();
                // The view is built lazily by the factory, which resolves
                // DeclarationsCardIndexView from the container. Any exception raised synchronously
                // here is shown as a plain message.
                shellNavigator.ShowViewAsync<DeclarationsCardIndexView>(() => _container.Resolve<DeclarationsCardIndexView>(),
                    new FkOpenViewParams {Title = "Lista deklaracji"});
            }
            catch (Exception ex)
            {
                showMessage.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Same unwrapping as GetDeclarationsRow, for EDP entry rows: the proxy's OriginalRow
        /// first, then a direct cast, otherwise null.
        /// </summary>
        private EDPEntryCardIndexDTO GetEDPEntriesRow(object obj)
        {
            return (obj as ReadonlyThreadSafeProxyForObjectFromAnotherThread)?.OriginalRow as
                    EDPEntryCardIndexDTO
                ?? obj as EDPEntryCardIndexDTO;
        }

        private void RegisterEDPStuff(ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister,
            IShowMessage showMessage)
        {
            // The repositories, services, queryable source and export services for EDP entries are
            // registered without lifetime managers, so Unity creates them per resolve.
            _container.RegisterType<IEDPEntriesRepository, EDPEntriesRepository>();
            _container.RegisterType<IEDPCategoriesRepository, EDPCategoriesRepository>();
            _container.RegisterType<IEDPEntriesService, ApplicationLayer.Services.EDPEntriesService>();
            _container.RegisterType<IEDPEntriesExportUIService, EDPEntriesExportUIService>();
            _container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<EDPEntryCardIndexDTO>,
                EDPEntriesQueryableSource>();
            _container.RegisterType<IEDPEntriesExportService, ApplicationLayer.Services.EDPEntriesExportService>();

            // The EDP card index navigator is held once per container, so every resolve shares the
            // same navigator.
            _container.RegisterTypeWithOurPolicy<ICardIndexNavigator<EDPEntriesCardIndexView>, CardIndexNavigator<EDPEntriesCardIndexView>>(
                new ContainerControlledLifetimeManager());
            // Registered by name, like the declarations top plugin, so it can coexist with other
            // plugins for EDP entries.
            _container.RegisterType<ICardIndexPlugin<EDPEntryCardIndexDTO>, EDPEntriesCardIndexBottomPluginViewModel>("EDPEntriesCardIndexBottomPluginViewModel");

            // The register and message service are stored before the helper registrations that
            // follow, since those are called afterwards and can read the fields; the register
            // asks for the operations of the Eksport menu.
            _cardIndexMenuOperationsRegister = cardIndexMenuOperationsRegister;
            // The handler is added once per call of this method, so calling RegisterEDPStuff twice
            // would subscribe it twice.
            _cardIndexMenuOperationsRegister.MenuOperationsNeeded += _cardIndexMenuOperationsRegister_MenuOperationsNeeded;
            _showMessage = showMessage;
            // The three EDP helper registrations run after the fields are set: plugins, then
            // routed commands, then their handlers.
            EDPEntriesRegisterCardIndexPlugins();
            EDPEntriesRegisterRoutedUICommands();
            EDPEntriesRegisterRoutedUICommandsHandlers();
        }


      

        private void EDPEntriesRegisterCardIndexPlugins()
        {
            // Adds the filters side bar for the EDP entries list.
            _container.RegisterFiltersSideBar<EDPEntryCardIndexDTO>();
        }


       
    }
}
