/*
 * Drives the WPF side of assigning JPK account markers: it opens parameter, settings,
 * marker-selection and note popups, runs validation through the marker service, and shows the
 * outcomes as message boxes or a validation dialog. AssignMarkersToAccounts maps tree rows into
 * operation args and hands them to IAccountsMarkersService. It then passes the selected and
 * returned account strings to ShowMessageForAssignedAccountsMarkers, which picks a summary
 * message. The two Check methods share one rule that turns a message list and the validation
 * dialog's answer into a yes or no. Window-state changes for the parameters popup are queued on
 * the UI dispatcher, which finds that window by the same name the popup is shown with.
 */
using AutoMapper;
using DevExpress.Xpf.Grid;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Validation;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Enums;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Tools;
using Sage.PL.Common.Wpf.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace Sage.PL.FK.Api.Module.UIServices
{
  /// <summary>
  /// All fields are assigned once in the constructor and never reassigned afterwards.
  /// </summary>
  public class AccountsMarkersViewUIService : IAccountsMarkersViewUIService
  {
    private readonly IPopupUIService _popupUIService;
    private readonly IDateProvider _dateProvider;
    private readonly IMetadataDTOFactory _metadataDTOFactory;
    private readonly IShellNavigator2 _shellNavigator;
    private readonly IControlsFactory _controlsFactory;
    private readonly App.Interfaces.IApplicationInfo _applicationInfo;
    private readonly IMetadataDTOGenericService _metadataDTOService;
    /// <summary>
    /// Read and written only by ShowAccountMarkerNoteDialog, filtered by year and account string.
    /// </summary>
    private readonly IGenericRepository<AccountMarkersDTO> _markersRepository;
    private readonly IValidationInfoUIService _validationInfoUIService;
    private readonly IShowMessage _showMessage;
    private readonly IAccountsMarkersService _accountsMarkersService;
    private readonly IMapper _mapper;

    /// <summary>
    /// These message constants are shown to the user as they stand. The first two come from
    /// CheckCanDeleteKRMarkersAndShowMessages and the rest from
    /// ShowMessageForAssignedAccountsMarkers.
    /// </summary>
    private const string AccountContainingDictionaryOrDirectoryItemToDelete = "Wybrano co najmniej jedno konto, na którym znajduje się element słownika lub kartoteki. Nie jest możliwe usunięcie znaczników z elementów słownika lub kartoteki.";
    private const string AccountHasDictionaryAncestorToDelete = "Wybrano co najmniej jedno konto znajdujące się pod słownikiem. Nie jest możliwe usunięcie znaczników z konta znajdującego się pod słownikiem.";
    private const string MarkersSavedForSelectedAndLowerLevelsAccounts = "Znaczniki zostały zapisane dla zaznaczonych kont oraz kont niższego poziomu.";
    private const string MarkersRemovedForSelectedAccounts = "Znaczniki zostały usunięte dla zaznaczonych kont.";
    private const string MarkersRemovedForSelectedAndLowerLevelsAccounts = "Znaczniki zostały usunięte dla zaznaczonych kont oraz kont niższego poziomu.";
    private const string MarkersRemovedForSelectedAndForDictionaries = "Znaczniki zostały usunięte dla zaznaczonych kont oraz kont, których analityką jest słownik/kartoteka.";
    private const string NotAllMarkersSavedForSelectedAccounts = "Nie wszystkim zaznaczonym kontom zostały nadane znaczniki.";
    private const string NotAllMarkersRemovedForSelectedAccounts = "Nie wszystkim zaznaczonym kontom zostały usunięte znaczniki.";

    public AccountsMarkersViewUIService(
      IPopupUIService popupUIService,
      IMetadataDTOFactory metadataDTOFactory,
      IControlsFactory controlsFactory,
      IDateProvider dateProvider,
      App.Interfaces.IApplicationInfo applicationInfo,
      IMetadataDTOGenericService metadataDTOService,
      IGenericRepository<AccountMarkersDTO> markersRepository,
      IValidationInfoUIService validationInfoUIService,
      IShellNavigator2 shellNavigator,
      IShowMessage showMessage,
      IAccountsMarkersService accountsMarkersService,
      IFactory<IMapper> mapperFactory)
    {
      _metadataDTOFactory = metadataDTOFactory;
      _popupUIService = popupUIService;
      _controlsFactory = controlsFactory;
      _shellNavigator = shellNavigator;
      _showMessage = showMessage;
      _dateProvider = dateProvider;
      _applicationInfo = applicationInfo;
      _metadataDTOService = metadataDTOService;
      _markersRepository = markersRepository;
      _validationInfoUIService = validationInfoUIService;
      _accountsMarkersService = accountsMarkersService;
      // The mapper is taken from the factory once here and reused for every mapping call.
      _mapper = mapperFactory.Get();
    }

    /// <summary>
    /// Shows the summary message before returning, so by the time callers get the service's tuples
    /// the user has already seen the outcome.
    /// </summary>
    public List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)> AssignMarkersToAccounts(
      IEnumerable<AccountsMarkersTreeRow> treeRows,
      int balanceArrangementId,
      int profitAndLossArrangementId,
      (string KR, string KR2, string PD) selectedMarkers,
      bool isDeleteOperation)
    {
      // The mapped list is materialized so the same args feed both the service call and the
      // selected-account list below.
      List<AccountMarkersOperationArgs> operationArgs = treeRows.Select(r => _mapper.Map<AccountMarkersOperationArgs>(r)).ToList();

      List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)> assignedMarkers =
        _accountsMarkersService.AssignMarkersToAccounts(operationArgs, balanceArrangementId, profitAndLossArrangementId, selectedMarkers, isDeleteOperation);

      List<string> selectedAccounts = operationArgs.Select(d => d.Account).ToList();
      // Item2 is the Text element of each returned tuple. The message step therefore compares
      // account strings (Account on the args) rather than numeric ids, despite the parameter names
      // there.
      List<string> assignedAccounts = assignedMarkers.Select(d => d.Item2).ToList();
      ShowMessageForAssignedAccountsMarkers(selectedAccounts, assignedAccounts, selectedMarkers, isDeleteOperation);
      return assignedMarkers;
    }

    public void HideAccountsMarkersParametersWindow()
    {
      // BeginInvoke queues the lookup on the UI thread and returns at once, so the window changes
      // state only after this method has returned, and the method can be called from a non-UI
      // thread.
      Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
      {
        // The name must match the Name given in ShowAccountsMarkersParameters; if no such window
        // is open, nothing happens.
        Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountsMarkersParameters");
        if (window != null)
        {
          window.WindowState = WindowState.Minimized;
        }
      }));
    }

    public void RestoreAccountsMarkersParametersWindow()
    {
      Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
      {
        Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name == "AccountsMarkersParameters");
        if (window != null)
        {
          window.WindowState = WindowState.Normal;
        }
      }));
    }

    public Common.Metadata.API.DTO.PopupServiceResult ShowAccountsMarkersParameters(AccountsMarkersParameters accountsMarkersParameters)
    {
      Dictionary<string, object> valuesDict = new Dictionary<string, object>();
      // The parameters dialog offers the show-only-assigned checkbox only when the current year's
      // JPK settings have at least one arrangement chosen.
      valuesDict.Add("ShowOnlyAssignedCheckbox", IsJpkSettingsFilled());
      // IsSingleInstanceWindow and the fixed name tie this popup to the hide and restore methods
      // above.
      return _popupUIService.Show("AccountsMarkersParameters", new PopupServicePresentationArgs()
      {

        Title = "Parametry",
        Name = "AccountsMarkersParameters",
        LayoutType = WindowLayoutType.Child,
        WindowType = WindowType.Dialog,
        Width = 405.0,
        Height = 120.0,
        IsSingleInstanceWindow = true
      }, new PopupServiceArgs()
      {
        InitialData = SetInitialData(accountsMarkersParameters),
        ValuesDict = valuesDict
      });
    }

    public (bool Result, string MarkerKR1, string MarkerKR2, string MarkerPD) ShowAccountJpkMarkersDialog(
      bool taxMarkers,
      AccountsArgs accountArgs)
    {
      AccountJpkMarkersView accountJpkMarkersView = _controlsFactory.Create<AccountJpkMarkersView>();
      // taxMarkers selects PD markers. Otherwise the account subtype decides: KR1 for Bilans
      // accounts and KR2 for every other subtype.
      string title = taxMarkers ? "Znaczniki JPK_PD" : "Znaczniki JPK_KR";
      accountJpkMarkersView.ViewModel.UnitType = accountArgs.UnitType;
      accountJpkMarkersView.ViewModel.Position1Description = accountArgs.Position1Description;
      accountJpkMarkersView.ViewModel.Position2Description = accountArgs.Position2Description;
      accountJpkMarkersView.ViewModel.ProvidedAccountsText = string.Join(", ", accountArgs.Accounts);
      accountJpkMarkersView.ViewModel.MarkerType = taxMarkers ? JpkMarkerType.MarkerPD : (accountArgs.Subtype == AccountSubtype.Bilans ? JpkMarkerType.MarkerKR1 : JpkMarkerType.MarkerKR2);
      accountJpkMarkersView.ViewModel.AccountType = accountArgs.AccountType;
      accountJpkMarkersView.ViewModel.IsKRMarkersOverrideEnabled = false;
      // Only the initial markers of the chosen kind are passed in; the other initial marker
      // properties keep whatever the new view model holds.
      if (taxMarkers)
      {
        accountJpkMarkersView.ViewModel.InitialAccountMarkerPD = accountArgs.MarkerPD;
      }
      else
      {
        accountJpkMarkersView.ViewModel.InitialAccountMarkerKR1 = accountArgs.MarkerKR1;
        accountJpkMarkersView.ViewModel.InitialAccountMarkerKR2 = accountArgs.MarkerKR2;
      }
      accountJpkMarkersView.ViewModel.SelectedAccounts = accountArgs.SelectedAccounts;
      accountJpkMarkersView.ViewModel.LoadCollection();
      bool? dialogResult = _shellNavigator.ShowDialog(accountJpkMarkersView, new FkOpenViewParams()
      {
        OpenNewIfExists = false,
        Title = title,
        CanMinimize = false
      });

      // A dialog that is closed or cancelled gives a null result, which GetValueOrDefault turns
      // into false. The view model's selected markers are returned whatever the result.
      return (dialogResult.GetValueOrDefault(), accountJpkMarkersView.ViewModel.SelectedKRMarker1, accountJpkMarkersView.ViewModel.SelectedKRMarker2, accountJpkMarkersView.ViewModel.SelectedPDMarker);
    }

    private string SetInitialData(AccountsMarkersParameters accountsMarkersParameters = null)
    {
      // With no parameters given, a fresh metadata DTO is created, so the popup always receives
      // XML initial data.
      if (accountsMarkersParameters == null)
      {
        accountsMarkersParameters = _metadataDTOFactory.Create<AccountsMarkersParameters>("AccountsMarkersParameters", true);
      }

      return accountsMarkersParameters.Xml;
    }

    public Common.Metadata.API.DTO.PopupServiceResult ShowJPK_KR_PD_Settings()
    {
      int currentYearId = _dateProvider.GetCurrentYearId();
      // The popup is keyed by the current year id, and LoadSaveDataForIdZero is passed along as a
      // flag in ValuesDict.
      return _popupUIService.Show("JPK_KR_PD_Settings", new PopupServicePresentationArgs()
      {
        Title = "Parametry JPK_KR_PD",
        Name = "JPK_KR_PD_Settings",
        LayoutType = WindowLayoutType.Child,
        WindowType = WindowType.Normal,
        Width = 480.0,
        Height = 160.0,
        IsSingleInstanceWindow = true
      }, new PopupServiceArgs()
      {
        ObjectId = currentYearId,
        ValuesDict = new Dictionary<string, object>()
        {
          {
            "LoadSaveDataForIdZero",
            true
          }
        },
        PossibleButtons = PossibleResults.OkCancel
      });
    }

    /// <summary>
    /// Reads the settings for the current year and module code; the out DTO may come back null,
    /// which is checked before its fields are cast.
    /// </summary>
    private bool IsJpkSettingsFilled()
    {
      JPK_KR_PD_Settings dto;
      OperationResult operationResult = _metadataDTOService.Read<JPK_KR_PD_Settings>(out dto, _dateProvider.GetCurrentYearId(), new Dictionary<string, object>()
      {
        {
          "ModuleCode",
          _applicationInfo.ModuleCode
        }
      });
      // True only when the read succeeded, a DTO came back and at least one arrangement id is
      // positive. For example, balance 0 with profit-and-loss 3 gives true, while both 0 gives
      // false.
      return dto != null && !operationResult.IsError && (((ISimpleTypeWrapper<int>)dto.BalanceArrangement).Value > 0 || ((ISimpleTypeWrapper<int>)dto.ProfitAndLossArrangement).Value > 0);
    }

    /// <summary>
    /// Loads the year and account's existing note, lets the user edit it in a popup and, on OK,
    /// writes it back through the repository.
    /// </summary>
    public (bool Result, string MarkerNoteDescription, bool IsImportantNote) ShowAccountMarkerNoteDialog(
      short yearId,
      string account,
      int accountId,
      string accountDescription)
    {
      // SingleOrDefault yields null when the account has no markers record for that year yet, and
      // throws if more than one record matches.
      AccountMarkersDTO accountMarkersDto = _markersRepository.Read(m => (int)m.YearId == (int)yearId && account == m.Account, null).SingleOrDefault();
      // The note popup exchanges its data as XML, so the fields are filled on a metadata DTO and
      // that DTO's Xml is sent as initial data.
      AccountNote metadataDtoFromFactory = _metadataDTOFactory.Create<AccountNote>("AccountNote", true);
      metadataDtoFromFactory.Details.Value = accountDescription;
      metadataDtoFromFactory.NoteDescription.Value = accountMarkersDto?.Note ?? string.Empty;
      metadataDtoFromFactory.RecordId.Value = accountId;
      metadataDtoFromFactory.IsImportantNote.Value = accountMarkersDto?.IsImportantNote ?? false;
      Common.Metadata.API.DTO.PopupServiceResult popupResult = _popupUIService.Show("AccountNote", new PopupServicePresentationArgs()
      {
        Title = "Notatka",
        Name = "Notatka",
        LayoutType = WindowLayoutType.ChildUpperZIndex,
        WindowType = WindowType.Normal,
        Width = 500.0,
        Height = 340.0,
        IsSingleInstanceWindow = true
      }, new PopupServiceArgs()
      {
        PossibleButtons = PossibleResults.OkCancel,
        InitialData = metadataDtoFromFactory.Xml
      });
      if (popupResult.OperationResult == MessageResult.OK)
      {
        // Whether a record existed is captured before a new DTO may replace the null below. This
        // keeps the repository call matched to the case: Update for an existing record, Create for
        // a new one.
        bool isUpdate = accountMarkersDto != null;
        // The DTO is rebuilt from the popup's result XML so that the edited note text and
        // importance flag can be read back.
        metadataDtoFromFactory = _metadataDTOFactory.CreateFromData<AccountNote>(popupResult.ResultData);
        if (accountMarkersDto == null)
        {
          accountMarkersDto = new AccountMarkersDTO()
          {
            YearId = yearId,
            Account = account,
            AccountId = accountId
          };
        }
        accountMarkersDto.Note = metadataDtoFromFactory.NoteDescription.Value;
        accountMarkersDto.IsImportantNote = metadataDtoFromFactory.IsImportantNote.Value;
        if (isUpdate)
          _markersRepository.Update(accountMarkersDto);
        else
          _markersRepository.Create(accountMarkersDto);
        return (true, metadataDtoFromFactory.NoteDescription.Value, metadataDtoFromFactory.IsImportantNote.Value);
      }
      // On any result other than OK nothing is written, and the values first loaded into the popup
      // are returned with false.
      return (false, metadataDtoFromFactory.NoteDescription.Value, metadataDtoFromFactory.IsImportantNote.Value);
    }

    public bool CheckCanAssignMarkersToAccountsAndShowMessages(IList<AccountMarkersAvailabilityArgs> accountsToCheck, JpkMarkersType jpkType)
    {
      List<DataFieldMessage> messages = _accountsMarkersService.CanAssignMarkersToAccounts(accountsToCheck, jpkType);
      // A null list from the service is treated as failure without showing anything to the user.
      if (messages == null)
        return false;
      bool? result = null;
      if (messages.Count > 0)
        result = _validationInfoUIService.Show(messages);
      bool hasError = messages.Any(x => x.Severity == MessageSeverity.Error);
      bool hasWarning = messages.Any(x => x.Severity == MessageSeverity.Warning);
      // Passes when no message is an error and no dialog was shown, which happens only for an
      // empty list, or when a warning exists and the user confirmed the dialog. For example, one
      // warning confirmed gives true, while only info messages shown give false.
      return !hasError && !result.HasValue || hasWarning && result.GetValueOrDefault();
    }

    public bool CheckCanDeleteKRMarkersAndShowMessages(IEnumerable<TreeListNode> selectedNodes)
    {
      // An empty or missing selection needs no check and counts as allowed.
      if (selectedNodes == null || !selectedNodes.Any())
        return true;
      List<DataFieldMessage> messages = new List<DataFieldMessage>();
      foreach (TreeListNode treeListNode in selectedNodes)
      {
        // Root nodes (level 0) are skipped, so ParentNode is read only where a parent exists. A
        // node fails when its parent row's IsDictionary differs from the default AccountType. The
        // break keeps this message to at most one.
        if (treeListNode.ActualLevel != 0 && ((AccountsMarkersTreeRow)treeListNode.ParentNode.Content).IsDictionary != default(AccountType))
        {
          DataFieldMessage dataFieldMessage = new DataFieldMessage()
          {
            Message = AccountContainingDictionaryOrDirectoryItemToDelete,
            Severity = MessageSeverity.Error
          };
          messages.Add(dataFieldMessage);
          break;
        }
      }
      foreach (TreeListNode selectedNode in selectedNodes)
      {
        // This second pass adds at most one error, for a selected row that is not itself a
        // dictionary element but sits under a dictionary. Nodes whose content is not an
        // AccountsMarkersTreeRow are skipped.
        if (selectedNode.Content is AccountsMarkersTreeRow content && !content.IsDictionaryElement && content.HasDictionaryAncestor)
        {
          DataFieldMessage dataFieldMessage = new DataFieldMessage()
          {
            Message = AccountHasDictionaryAncestorToDelete,
            Severity = MessageSeverity.Error
          };
          messages.Add(dataFieldMessage);
          break;
        }
      }
      bool? dialogResult = null;
      if (messages.Count > 0)
        dialogResult = _validationInfoUIService.Show(messages);
      // Same rule as in CheckCanAssignMarkersToAccountsAndShowMessages. Because this method adds
      // only errors, only an empty message list returns true.
      if (!messages.Any(x => x.Severity == MessageSeverity.Error) && !dialogResult.HasValue)
        return true;
      return messages.Any(x => x.Severity == MessageSeverity.Warning) && dialogResult.GetValueOrDefault();
    }

    public void ShowMessageForAssignedAccountsMarkers(IEnumerable<string> selectedAccountsIds, IEnumerable<string> assignedAccountsIds, (string KR, string KR2, string PD) selectedMarkers, bool isDeleteOperation)
    {
      // Both sequences are materialized because they are enumerated several times below.
      selectedAccountsIds = selectedAccountsIds.ToList();
      assignedAccountsIds = assignedAccountsIds.ToList();
      // isRemoval means exactly one marker kind was given as string.Empty while the other two are
      // null or empty. For example, KR as string.Empty with KR2 and PD null is a removal, but all
      // three null is not.
      bool isRemoval = selectedMarkers.KR == string.Empty && string.IsNullOrEmpty(selectedMarkers.KR2) && string.IsNullOrEmpty(selectedMarkers.PD) || selectedMarkers.KR2 == string.Empty && string.IsNullOrEmpty(selectedMarkers.KR) && string.IsNullOrEmpty(selectedMarkers.PD) || selectedMarkers.PD == string.Empty && string.IsNullOrEmpty(selectedMarkers.KR) && string.IsNullOrEmpty(selectedMarkers.KR2);
      // Reports failure when some selected account is missing from the returned accounts and PD is
      // not string.Empty. When PD is string.Empty, missing accounts lead into the branch below
      // instead.
      if (selectedAccountsIds.Any(id => !assignedAccountsIds.Contains(id)) && selectedAccountsIds.Where(id => !assignedAccountsIds.Contains(id)).Any(m => selectedMarkers.PD != string.Empty))
      {
        _showMessage.ShowError(isRemoval ? NotAllMarkersRemovedForSelectedAccounts : NotAllMarkersSavedForSelectedAccounts, _applicationInfo.ProductNameWithLine);
      }
      else
      {
        if (isDeleteOperation)
        {
          // For a delete operation the message depends only on the markers. PD as string.Empty
          // with both KR values null is treated as a PD-only removal; any other combination
          // reports that dictionary accounts were cleared too.
          bool isPdOnlyRemoval = selectedMarkers.PD == string.Empty && selectedMarkers.KR == null && selectedMarkers.KR2 == null;
          _showMessage.ShowMessage(isPdOnlyRemoval ? MarkersRemovedForSelectedAccounts : MarkersRemovedForSelectedAndForDictionaries, _applicationInfo.ProductNameWithLine);
        }
        else
        {
          // If no returned account lies outside the selection, nothing below the selected accounts
          // was touched: a plain save shows no message and a removal shows the selected-accounts
          // message. Otherwise lower-level accounts were included and the message says so.
          if (!assignedAccountsIds.Except(selectedAccountsIds).Any())
          {
            if (!isRemoval)
              return;
            _showMessage.ShowMessage(MarkersRemovedForSelectedAccounts, _applicationInfo.ProductNameWithLine);
          }
          else
            _showMessage.ShowMessage(isRemoval ? MarkersRemovedForSelectedAndLowerLevelsAccounts : MarkersSavedForSelectedAndLowerLevelsAccounts, _applicationInfo.ProductNameWithLine);
        }
      }
    }

    public ValidationResult CanCopyKRMarkersToAccountsInBranches(
      IList<AccountsMarkersTreeRow> accountsToCopy)
    {
      ValidationResult validationResult = new ValidationResult();
      // Empty input and rows with missing account data each return at once with a single error.
      // The year and KR checks below can both add an error to the same result.
      if (accountsToCopy == null || accountsToCopy.Count == 0)
      {
        validationResult.Errors.Add("Nie wybrano kont.");
        return validationResult;
      }
      if (accountsToCopy.Any(d => d.AccountId <= 0 || string.IsNullOrEmpty(d.Account)))
      {
        validationResult.Errors.Add("Brak danych konta.");
        return validationResult;
      }
      // The first row's year is the reference, so any row from another year adds the mixed-years
      // error.
      int yearId = accountsToCopy[0].YearId;
      if (accountsToCopy.Any(d => d.YearId != yearId))
        validationResult.Errors.Add("Wybrano konta z różnych lat obrachunkowych.");
      // At least one row, not every row, must carry a KR1 or KR2 marker.
      if (!accountsToCopy.Any(d => !string.IsNullOrEmpty(d.JpkMarkerKR1) || !string.IsNullOrEmpty(d.JpkMarkerKR2)))
        validationResult.Errors.Add("Nie wybrano kont posiadających znacznik KR.");
      return validationResult;
    }
  }
}
