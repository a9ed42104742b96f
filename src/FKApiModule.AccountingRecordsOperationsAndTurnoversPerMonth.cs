/*
 * Provides command handlers for an accounting records grid and registers the monthly turnovers
 * grid in the Unity container. The record-grid handlers resolve services from _container and read
 * the ids that match the grid's current filter through the records repository. They drop ids of
 * zero or below, pass the rest to a UI service, and then refresh the grid.
 * InitializeAccountingTurnoversPerMonth must run before any turnovers type is resolved, because it
 * registers the views, sources, repositories, command plugins and routed command handlers. Opening
 * records from a turnovers row creates a new records view and loads its parameters on a worker
 * task. It then locks sorting, grouping and column layout on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AutoMapper;
using DevExpress.Data.Async.Helpers;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using Prism.Modularity;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.CMNLibs.Interfaces;
using Sage.PL.Common;
using Sage.PL.Common.Application;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Module;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Common.Wpf;
using Sage.PL.Common.Wpf.Services;
using Sage.PL.CommonDocuments.Client;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.ApplicationLayer.Implementations;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Helpers;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Properties;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Commands;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.OnlineLicencing.Interfaces;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;
using SortOrder = DevExpress.Data.ColumnSortOrder;

namespace Sage.PL.FK.Api.Module;

public partial class FKApiModule
{
    /// <summary>
    /// The ids come from a fresh repository read with the grid's filter, not from the row
    /// selection. They only decide whether to show the error, because the submit call receives the
    /// request itself rather than the id list.
    /// </summary>
    private void SubmitTransactionsMenuExecuted(CardIndexOperationCommandParam cardIndexCommandParam)
    {
        SaveAccountWindowsButtonTelemetry(10, "Nadaj Transakcje");

        var accountingRecordsGrid = cardIndexCommandParam
            .GetInterface<ICardIndexGrid>();

        var accountingRecordsGridWithFilter = cardIndexCommandParam
            .GetInterface<ICardIndexGridWithFilter>();

        var dateProvider = _container
            .Resolve<IDateProvider>();

        var actualFilter = accountingRecordsGridWithFilter
            .PrepareFilterForSqlQuery();

        // A new UI service is built by hand from five container-resolved dependencies on every
        // invocation, so it holds no state between calls.
        var accountingRecordsGridOperationsUIService = new AccountingRecordsOperationsUIService(
            _container.Resolve<IFkNavigator>(),
            _container.Resolve<IAccountingRecordsCardIndexRepository>(),
            _container.Resolve<IAccountingRecordsCardIndexFilterManager>(),
            _container.Resolve<IShowMessage>(),
            _container.Resolve<IConnectionStringProvider>()
        );

        var where = actualFilter.PrepareWhere();

        var accountingRecordsCardIndexRepository = _container
            .Resolve<IAccountingRecordsCardIndexRepository>();

        // One request object is passed to both ReadIdsFor and the submit call, so both use the
        // same where fragment and the same grid as owner.
        var accountingRecordsCardIndexRepositoryRequest = new AccountingRecordsCardIndexRepositoryRequest
        {
            Subquery = where,
            RequestOwner = accountingRecordsGrid
        };

        // Ids of zero or below are dropped. A filter that matches only such rows therefore ends in
        // the error branch below, and nothing is submitted.
        var selectedIds = accountingRecordsCardIndexRepository
            .ReadIdsFor(accountingRecordsCardIndexRepositoryRequest)
            .Where(i => i > 0)
            .Select(i => (int)i)
            .ToList();

        if (selectedIds.Count == 0)
        {
            showMessage.ShowError(
                $"Wskazany zapis pochodzi z bilansu otwarcia/obrotów rozpoczęcia.");

            return;
        }

        var wasExecuted = accountingRecordsGridOperationsUIService
            .SubmitTransactionsOnSelectedAccountingRecords(
                accountingRecordsCardIndexRepositoryRequest);

        // The grid is refreshed only when the service reports that the submit ran. A cancelled or
        // refused submit leaves the grid as it is.
        if (!wasExecuted)
        {
            return;
        }

        accountingRecordsGrid
            .Refresh();
    }

    /// <summary>
    /// Returns false when the parameter is null or exposes no grid interface; otherwise the command
    /// is enabled while at least one row is selected.
    /// </summary>
    private bool CanExecuteMenuOpenEDPEntries(CardIndexOperationCommandParam arg)
    {
        var accountingRecordsGrid = arg
            ?.GetInterface<ICardIndexGrid>();

        if (accountingRecordsGrid == null)
        {
            return false;
        }

        var selectedRowCount = accountingRecordsGrid.SelectedRowsCount;

        return selectedRowCount > 0;
    }


    /// <summary>
    /// The permission check runs before anything is resolved or read, so a user without EDP rights
    /// gets no dialog and no refresh.
    /// </summary>
    private void OpenEDPEntriesMenuExecuted(CardIndexOperationCommandParam commandParam)
    {
        SaveAccountWindowsButtonTelemetry(10, "Wstaw do EDP");

        if (!CheckEDPModificationPermissions())
        {
            return;
        }

        var entriesSetCategoryUIService = _container.Resolve<IEDPEntriesSetCategoryUIService>();

        var cardIndex = commandParam
            ?.GetInterface<ICardIndexGrid>();

        List<int> selectedIds;

        // In the two all-rows selection states, the ids come from the database with the grid's
        // current filter, not from the grid's own selection.
        if (cardIndex.SelectionStatus is SelectionStatus.ALL or SelectionStatus.ALL_AFTER_REFRESH)
        {
            var accountingRecordsRepository = _container.Resolve<IAccountingRecordsCardIndexRepository>();
            var dateProvider = _container.Resolve<IDateProvider>();
            var actualFilter = commandParam.GetInterface<ICardIndexGridWithFilter>()
                .PrepareFilterForSqlQuery();

            var selected = accountingRecordsRepository.ReadIdsFor(new AccountingRecordsCardIndexRepositoryRequest
            {
                Subquery = actualFilter.PrepareWhere(),
                RequestOwner = cardIndex
            });

            selectedIds = selected
                .Where(i => i > 0)
                .Select(i => (int)i)
                .ToList();
        }
        else
        {
            // The direct cast requires GetSelectedRowsIterator to return a List<int> instance; any
            // other collection type raises InvalidCastException here.
            selectedIds = (List<int>)cardIndex.GetSelectedRowsIterator();
        }

        // Both paths can yield an empty list: the database path when every matching id is zero or
        // below, the other when nothing is selected.
        if (selectedIds.Count == 0)
        {
            showMessage.ShowError(
                $"Wskazany zapis pochodzi z bilansu otwarcia/obrotów rozpoczęcia.");

            return;
        }

        entriesSetCategoryUIService.ShowEDPEntriesSetCategoryView(selectedIds);

        // The refresh runs after the dialog returns, whatever the user chose in it.
        cardIndex.Refresh();
    }

    /// <summary>
    /// A sender that is not a CardIndexControl reaches GetParametersFor as null.
    /// </summary>
    private string FindAccountingRecordsCardIndexForSender(object sender) => _container
        .Resolve<IAccountingRecordsCardIndexFilterManager>()
        .GetParametersFor(sender as CardIndexControl);

    /// <summary>
    /// Every exception in the body is caught and shown with its full ToString text. A missing
    /// parameter or an unregistered IFkNavigator ends the method silently.
    /// </summary>
    private void AccountingNotesExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        try
        {
            var cardIndexCommandParam = e.Parameter as CardIndexCommandParam;

            if (cardIndexCommandParam == null || _container.IsRegistered<IFkNavigator>() == false)
            {
                return;
            }

            var accountingRecordsCardIndexDTO = GetAccountingRecordsRow(cardIndexCommandParam.CurrentItem);

            // BO and OR rows are rejected before any dialog opens, and the message wording is
            // chosen by IsBO.
            if (IsBO(accountingRecordsCardIndexDTO) || IsOR(accountingRecordsCardIndexDTO))
            {
                showMessage.ShowError(
                    $"Dodanie notatki nie jest możliwe. Wskazany zapis pochodzi z {(IsBO(accountingRecordsCardIndexDTO) ? "bilansu otwarcia" : "obrotów rozpoczęcia")}.",
                    APPLICATION_MESSAGE_TITLE,
                    this);

                return;
            }

            if (accountingRecordsCardIndexDTO != null)
            {
                // The side suffix defaults to " (Ma)" and becomes " (Wn)" only when DebitAmount
                // has a value of zero or more. For example, a debit of 0 gives Wn, while a null
                // debit gives Ma.
                string characterOfOperation = " (Ma)";
                if (accountingRecordsCardIndexDTO.DebitAmount != null &&
                    accountingRecordsCardIndexDTO.DebitAmount >= 0)
                {
                    characterOfOperation = " (Wn)";
                }

                // The summary reads "Zapis: " followed by account, date, document, amount,
                // currency and side. Account, date and document each end with "; ".
                // OperationDate.Value must be set, or this line throws.
                var values = new StringBuilder();
                values.Append("Zapis: ");
                values.Append(accountingRecordsCardIndexDTO.Account + "; ");
                values.Append(accountingRecordsCardIndexDTO.OperationDate.Value.ToString("yyyy-MM-dd") + "; ");
                values.Append(accountingRecordsCardIndexDTO.Document + "; ");
                // Amount is used when the currency is "zł", and CurrencyAmount otherwise. The N
                // format gives two decimals with the current culture's separators, so 1234.5
                // becomes "1,234.50" under en-US.
                values.Append(string.Format("{0:N} ",
                    accountingRecordsCardIndexDTO.Currency == "zł"
                        ? accountingRecordsCardIndexDTO.Amount
                        : accountingRecordsCardIndexDTO.CurrencyAmount));

                values.Append(accountingRecordsCardIndexDTO.Currency);
                values.Append(characterOfOperation);

                var accountNoteNoteUIService = _container.Resolve<IAccountNoteNoteUIService>();
                // The dialog gets the record id, narrowed to int, and the summary text. The grid
                // is refreshed only when the dialog returns OK.
                var result = accountNoteNoteUIService.ShowNoteDialog((int)accountingRecordsCardIndexDTO.Id, values.ToString());
                if (result.OperationResult == MessageResult.OK)
                {
                    var accountingRecordsGrid = cardIndexCommandParam.GetInterface<ICardIndexGrid>();

                    accountingRecordsGrid.Refresh();
                }
            }
        }
        catch (Exception ex)
        {
            showMessage.ShowError(ex.ToString());
        }
    }

    private void CanExecuteAccountingNotes(object sender, CanExecuteRoutedEventArgs e)
    {
        // Notes are disabled while the grid's collection is still loading.
        e.CanExecute = !IsLoadingCollection(e);
    }

    /// <summary>
    /// Sends a page view with the given name and quantity, and tags it with Operation=Open and the
    /// caller's source string.
    /// </summary>
    private void SaveOpenWindowTelemetry(string name, int quantity, string source)
    {
        var properties = new Dictionary<string, string>
        {
            { "Operation", "Open" },
            { "Source", source }
        };

        var telemetryService = _container.Resolve<ITelemetryLimitedService>();

        telemetryService.TrackLimitedQuantityPageView(name, quantity, properties);
    }

    /// <summary>
    /// The isTurnovers flag chooses between the two page names, while the button label always goes
    /// in the Button property. Callers in this file pass a quantity of 10.
    /// </summary>
    private void SaveAccountWindowsButtonTelemetry(int quantity, string button, bool isTurnovers = false)
    {
        var properties = new Dictionary<string, string>
        {
            { "Button", button },
        };

        var telemetryService = _container.Resolve<ITelemetryLimitedService>();

        if (isTurnovers)
        {
            telemetryService.TrackLimitedQuantityPageView("Obroty na kontach - przycisk", quantity, properties);
        }
        else
        {
            telemetryService.TrackLimitedQuantityPageView("Zapisy na kontach - przycisk", quantity, properties);
        }
    }

    private void InitializeAccountingTurnoversPerMonth()
    {
	    // The named singleton registry must be registered before the view. The next statement
	    // resolves it at once and injects that single instance into the InstancesRegistry property
	    // of every view the container builds.
	    _container
		    .RegisterSingleton<IInstancesRegistry, InstancesRegistry>("AccountingTurnoversPerMonthCardIndexView");

	    _container.RegisterType<AccountingTurnoversPerMonthCardIndexView>(
		    new InjectionProperty("InstancesRegistry", _container
			    .Resolve<IInstancesRegistry>("AccountingTurnoversPerMonthCardIndexView")))
	    ;

	    // ContainerControlledLifetimeManager keeps one navigator instance for the lifetime of the
	    // container.
	    _container.RegisterTypeWithOurPolicy<ICardIndexNavigator<AccountingTurnoversPerMonthCardIndexView>,
		    CardIndexNavigator<AccountingTurnoversPerMonthCardIndexView>>(new ContainerControlledLifetimeManager());

	    // One queryable source class serves both the unique and the card-index source interfaces
	    // for the turnovers DTO.
	    _container
		    .RegisterTypeWithOurPolicy<IUniqueQueryableSource<AccountingTurnoversPerMonthCardIndexDTO>,
			    AccountingTurnoversPerMonthCardIndexQueryableSource>();

	    _container
		    .RegisterTypeWithOurPolicy<ICardIndexQueryableSource<AccountingTurnoversPerMonthCardIndexDTO>,
			    AccountingTurnoversPerMonthCardIndexQueryableSource>();

		_container.RegisterType<IAccountingTurnoversPerMonthViewUIService, AccountingTurnoversPerMonthViewUIService>();

		_container.RegisterType<IAccountingTurnoversPerMonthCardIndexRepository, AccountingTurnoversPerMonthCardIndexRepository>();
		_container.RegisterType<IAccountingTurnoversPerMonthFunctionParameters,AccountingTurnoversPerMonthFunctionParameters>();
		_container.RegisterType<IAccountingTurnoversPerMonthCardIndexSettingsRepository, AccountingTurnoversPerMonthCardIndexSettingsRepository>();

		// The plugin, menu, command and handler steps run after every type registration above, so
		// the types they use are already in place.
		AccountingTurnoversPerMonthRegisterCardIndexPlugins();
		AccountingTurnoversPerMonthRegisterMenuOperations();
		AccountingTurnoversPerMonthRegisterRoutedUICommands();
		AccountingTurnoversPerMonthRegisterRoutedUICommandsHandlers();
	}

	/// <summary>
	/// The top plugin view model is registered under its own name so that it sits beside the
	/// command plugins for the same DTO. The plugins follow in a fixed order, from parameters to
	/// copy.
	/// </summary>
	private void AccountingTurnoversPerMonthRegisterRoutedUICommands()
	{
		_container.RegisterType<ICardIndexPlugin<AccountingTurnoversPerMonthCardIndexDTO>, AccountingTurnoversPerMonthCardIndexTopPluginViewModel>(
			"AccountingTurnoversPerMonthCardIndexTopPluginViewModel");

		var sb = new StringBuilder();

		// AppendLine followed by Trim leaves the tooltip as the resource text without a trailing
		// newline.
		var valueSource = new CommandWrapperPluginValueSource
		{
			Tooltip = sb.AppendLine(Resources.PrzejdzDoOknaZapisow).ToString().Trim()
		};

		_container.RegisterCommandPlugin<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "Parametry",
			iconGeometryResourceKey: "ParametersIcon",
			command: AccountingTurnoversPerMonthUICommands.OpenParameters,
			() => true,
			() => false,
			new KeyGesture(Key.E, ModifierKeys.Alt)
		);

		_container.RegisterCommandPlugin<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "Odśwież",
			iconGeometryResourceKey: "RefreshIcon2",
			command: AccountingTurnoversPerMonthUICommands.Refresh,
			() => true,
			() => false,
			new KeyGesture(Key.F5)
		);

		_container.RegisterCommandPlugin<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "Wydruk",
			iconGeometryResourceKey: "PrintAsPdfIcon2",
			command: AccountingTurnoversPerMonthUICommands.Print,
			() => true,
			() => false
		);

		_container.RegisterCommandPlugin<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "Eksport do Excela",
			iconGeometryResourceKey: "ExcelIcon",
			command: AccountingTurnoversPerMonthUICommands.ExportToExcel,
			() => true,
			() => false
		);

		// The separator entry has an empty header and a dedicated Separator command; no handler is
		// registered for it in this file.
		_container.RegisterCommandPlugin<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "",
			iconGeometryResourceKey: "SeparatorIcon",
			command: AccountingTurnoversPerMonthUICommands.Separator,
			() => true,
			() => false
		);

		_container.RegisterCommandPluginWithValueSource<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "Zapisy",
			iconGeometryResourceKey: "AccountingRecordsIcon",
			command: AccountingTurnoversPerMonthUICommands.OpenAccountingRecordsFromTurnoversPerMonth,
			() => true,
			() => false,
			valueSource,
			new KeyGesture(Key.P, ModifierKeys.Alt)
		);

		// The turnovers filter manager is registered with a container-controlled lifetime, so
		// every resolve returns the same instance.
		_container.RegisterType<IAccountingTurnoversPerMonthCardIndexFilterManager, AccountingTurnoversPerMonthCardIndexFilterManager>(new ContainerControlledLifetimeManager());

		// These last two plugins reverse the pair of flags used by the plugins above.
		// Double-click, Enter and Ctrl+C fire their commands.
		_container.RegisterCommandPlugin<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "Zapisy w okresie",
			iconGeometryResourceKey: "EDocumentIcon",
			command: AccountingTurnoversPerMonthUICommands.OpenAccountingRecordsFromTurnoversPeriodically,
			() => false,
			() => true,
			new MouseGesture(MouseAction.LeftDoubleClick),
			new KeyGesture(Key.Enter));

		_container.RegisterCommandPlugin<AccountingTurnoversPerMonthCardIndexDTO>(
			header: "Kopiuj do schowka",
			iconGeometryResourceKey: "EDocumentIcon",
			command: AccountingTurnoversPerMonthUICommands.CopyToClipboard,
			() => false,
			() => true,
			new KeyGesture(Key.C, ModifierKeys.Control));
	}

	/// <summary>
	/// Binds each routed command to its executed and can-execute handlers through shellNavigator.
	/// The two commands that open records share one can-execute handler.
	/// </summary>
	private void AccountingTurnoversPerMonthRegisterRoutedUICommandsHandlers()
	{
		shellNavigator.RegisterCommand(
			command: AccountingTurnoversPerMonthUICommands.OpenParameters,
			executedRoutedEventHandler: OpenParametersAccountingTurnoversPerMonthExecuted,
			canExecuteRoutedEventHandler: CanExecuteOpenParametersAccountingTurnoversPerMonth
		);

		shellNavigator.RegisterCommand(
			command: AccountingTurnoversPerMonthUICommands.ExportToExcel,
			executedRoutedEventHandler: ExportToExcelAccountingTurnoversPerMonthExecuted,
			canExecuteRoutedEventHandler: CanExecuteExportToExcel
		);

		shellNavigator.RegisterCommand(
			command: AccountingTurnoversPerMonthUICommands.OpenAccountingRecordsFromTurnoversPerMonth,
			executedRoutedEventHandler: OpenAccountingRecordsFromTurnoversPerMonthExecuted,
			canExecuteRoutedEventHandler: CanExecuteOpenAccountingRecordsFromTurnoversPerMonth
		);

		shellNavigator.RegisterCommand(
			command: AccountingTurnoversPerMonthUICommands.Print,
			executedRoutedEventHandler: PrintAccountingTurnoversPerMonthExecuted,
			canExecuteRoutedEventHandler: CanExecutePrintAccountingTurnoversPerMonth
		);

		shellNavigator.RegisterCommand(
			command: AccountingTurnoversPerMonthUICommands.Refresh,
			executedRoutedEventHandler: AccountingTurnoversPerMonthRefreshExecuted,
			canExecuteRoutedEventHandler: CanExecuteRefresh
		);

		shellNavigator.RegisterCommand(
			command: AccountingTurnoversPerMonthUICommands.OpenAccountingRecordsFromTurnoversPeriodically,
			executedRoutedEventHandler: OpenAccountingRecordsFromTurnoversPeriodicallyExecuted,
			canExecuteRoutedEventHandler: CanExecuteOpenAccountingRecordsFromTurnoversPerMonth
		);

		shellNavigator.RegisterCommand(
			command: AccountingTurnoversPerMonthUICommands.CopyToClipboard,
			executedRoutedEventHandler: CopyToClipboardExecuted,
			canExecuteRoutedEventHandler: CanExecuteCopyToClipboard
		);
	}

	/// <summary>
	/// Rows read from an async source can arrive wrapped in a cross-thread proxy, so the wrapped
	/// OriginalRow is tested instead. Any object that is not a turnovers DTO yields null.
	/// </summary>
	private AccountingTurnoversPerMonthCardIndexDTO GetAccountingTurnoversPerMonthRow(object obj)
	{
		var asProxy = obj as ReadonlyThreadSafeProxyForObjectFromAnotherThread;

		if ((asProxy != null ? asProxy.OriginalRow : obj) is AccountingTurnoversPerMonthCardIndexDTO result)
		{
			return result;
		}

		return null;
	}


	/// <summary>
	/// Needs a command parameter, a registered IFkNavigator and a turnovers row under the cursor.
	/// It then opens a new records view, loads the parameters for the row's period in the
	/// background and locks the new grid's layout once loading ends.
	/// </summary>
	private void OpenAccountingRecordsFromTurnoversPeriodicallyExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		var cardIndexCommandParam = e.Parameter as CardIndexCommandParam;

		if (cardIndexCommandParam == null || _container.IsRegistered<IFkNavigator>() == false)
		{
			return;
		}

		var fkNavigator = _container.Resolve<IFkNavigator>();

		var accountingTurnoversPeriodicallyDto = GetAccountingTurnoversPerMonthRow(cardIndexCommandParam.CurrentItem);

		if (accountingTurnoversPeriodicallyDto != null)
		{
			var uniqueId = (sender as IUniqueElement)?.UniqueId;
			var ownsUniqueId = false;
			try
			{
				// A second invocation from the same element is ignored while the first is still
				// running. The finally block frees the id that this call added, also on early
				// returns.
				if (!(ownsUniqueId = TryAddExecutingUniqueId(uniqueId)))
				{
					return;
				}

				if (!AuthorizeAccountingRecordsAccess())
				{
					return;
				}

				// Takes the turnovers view from the command parameter, or else walks the sender's
				// visual parents up to the view.
				var view = e.Parameter is CardIndexCommandParam viewCommandParam
					? viewCommandParam.GetInterface<AccountingTurnoversPerMonthCardIndexView>()
					: ((sender as CardIndexControl)?.Parent as System.Windows.Controls.Grid)?.Parent as
						AccountingTurnoversPerMonthCardIndexView;

				var accountingRecordsCardIndexFilterManager = _container
					.Resolve<IAccountingRecordsCardIndexFilterManager>();

				// Reading Result waits for the new view task to finish. The null-conditional chain
				// leaves the panel null when the task, its result or its grid is missing, or when
				// the grid has no loading-panel interface.
				var viewTask = ShowNewNumberedAccountingRecordsCardIndexView();

				var cardIndexGridLoadingPanel = viewTask
					?.Result
					?.CardIndexGrid
					as ICardIndexGridLoadingPanel;

				if (cardIndexGridLoadingPanel != null)
				{
					cardIndexGridLoadingPanel.ShowLoadingPanel = true;
				}

				// The parameters are built on the calling thread from the turnovers view, the new
				// records view and the row's Period, before the worker task starts.
				var xDocumentAccountingRecords = PrepareAccountingRecordsParametersFromTurnoversPerMonth(accountingRecordsCardIndexFilterManager,
					view,
					viewTask?.Result,
					accountingTurnoversPeriodicallyDto.Period);

				// The load runs on the thread pool, so the UI thread is free while parameters and
				// documents are read.
				var parametersTask = Task.Run(() => LoadAccountingRecordsParametersAndDocuments(xDocumentAccountingRecords,
					accountingRecordsCardIndexFilterManager,
					view,
					viewTask?.Result,
					fkNavigator,
					false));

				// Telemetry is sent right after the load is scheduled, with a quantity of 50,
				// whether or not the load later succeeds.
				SaveOpenWindowTelemetry("Zapisy na kontach - otwarcie", 50, "Obroty miesięczne");

				// The finally block runs as soon as the continuation is scheduled, so the unique
				// id is freed before loading ends. A failed load hides the loading panel and shows
				// its error. The continuation works on the grid, so it runs on the UI thread the
				// command came on.
				parametersTask.ContinueWith(task =>
				{
					if (IsSucceeded(task))
					{
						if (cardIndexGridLoadingPanel != null)
						{
							cardIndexGridLoadingPanel.ShowLoadingPanel = false;
						}

						// These two links are removed by caption from the new view before its
						// layout is locked.
						viewTask!.Result.CardIndexLinks.RemoveAll(x => x.CaptionIGNORECASE == "Saldo zapisów");
						viewTask!.Result.CardIndexLinks.RemoveAll(x => x.CaptionIGNORECASE == "Tabela zapisów");

						var gridControl = viewTask.Result.CardIndexGrid as GridControl;

						// Grouping on the first column shifts the date column to index 1, so the
						// sort target depends on the grouped state. The setup is then frozen by
						// turning off sorting, grouping, moving and fixed bars.
						if (view!.cardIndexGrid.IsGrouped)
						{
							view!.cardIndexGrid.GroupBy(view!.cardIndexGrid.Columns[0]);
							gridControl!.FixedNone = GridFixedNone.Left;
							gridControl.FixedNoneBarVisibility = Visibility.Hidden;
							gridControl.FixedLineWidth = 2;
							view!.cardIndexGrid.SortBy(view!.cardIndexGrid.Columns[1], SortOrder.Descending);
						}
						else
						{
							view!.cardIndexGrid.SortBy(view!.cardIndexGrid.Columns[0], SortOrder.Descending);
						}

						// The direct cast requires the grid's view to be a CardIndexTableView; any
						// other view type throws here.
						var tableView = (CardIndexTableView)view.cardIndexGrid.View;

						// Clearing the SQL sort order after SortBy keeps the grid-side descending
						// sort as the only ordering.
						view.cardIndexGrid?.ClearSqlSortOrder();

						view.cardIndexGrid!.IsSortingEnabled = false;
						tableView!.IsSortingEnabled = false;

						tableView.ShowGroupPanel = false;
						tableView.AllowColumnMoving = false;
						tableView.AllowGroupExpandCollapse = false;

						// The per-column locks cover only the columns that are visible at this
						// moment.
						foreach (var column in tableView.Grid.VisibleColumns)
						{
							column.AllowFixedBar = false;
							column.AllowSorting = false;
							column.AllowGrouping = DefaultBoolean.False;
						}

						// The corner footer text shows that the columns are locked.
						gridControl!.CornerFooterContent = "kolumny zablokowane";

						// The column customization form opens after every lock has been applied.
						tableView.ShowCustomizationForm();
					}
					else
					{
						if (cardIndexGridLoadingPanel != null)
						{
							cardIndexGridLoadingPanel.ShowLoadingPanel = false;
						}

						// Only the inner exception's message is shown. When there is no inner
						// exception, ShowError receives null.
						showMessage.ShowError(task.Exception?.InnerException?.Message);
						return;
					}
				}, TaskScheduler.FromCurrentSynchronizationContext());
			}
			catch (Exception ex)
			{
				// Catches failures thrown before the continuation is scheduled, such as during
				// authorization, view creation or parameter preparation. The message is shown
				// without the stack trace.
				showMessage.ShowError(ex.Message);
			}
			finally
			{
				if (ownsUniqueId)
					TryRemoveExecutingUniqueId(uniqueId);
			}
		}
	}

	/// <summary>
	/// The parameters command is always enabled for the turnovers grid.
	/// </summary>
	private void CanExecuteOpenParametersAccountingTurnoversPerMonth(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = true;
	}
}
