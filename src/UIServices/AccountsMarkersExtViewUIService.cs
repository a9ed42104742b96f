/*
 * Lets the user pick JPK KR or PD markers for a set of accounts in a dialog, checks whether
 * markers may be assigned and shows the validation messages, then saves the chosen KR markers.
 * ShowAccountJpkMarkersDialog only returns the user's choice.
 * CheckCanAssignMarkersToAccountsAndShowMessages decides from the messages and the user's answer
 * whether to go on. AssignMarkersExtToAccounts passes the account rows and the selected markers to
 * the markers service and reshapes its output into tuples for the caller.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Wpf.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.FK.Api.Module.UIServices
{
    public class AccountsMarkersExtViewUIService : IAccountsMarkersExtViewUIService
    {
        private readonly IShellNavigator2 _shellNavigator;
        private readonly IControlsFactory _controlsFactory;
        private readonly IApplicationInfo _applicationInfo;
        private readonly IMetadataDTOGenericService _metadataDTOService;
        private readonly IGenericRepository<AccountMarkersDTO> _markersRepository;
        private readonly IValidationInfoUIService _validationInfoUIService;
        private readonly IShowMessage _showMessage;
        private readonly IAccountsMarkersExtService _accountsMarkersExtService;
        private readonly IMapper _mapper;

        public AccountsMarkersExtViewUIService(IControlsFactory controlsFactory, IApplicationInfo applicationInfo, IMetadataDTOGenericService metadataDTOService,
            IGenericRepository<AccountMarkersDTO> markersRepository, IValidationInfoUIService validationInfoUIService,
            IShellNavigator2 shellNavigator, IShowMessage showMessage, IAccountsMarkersExtService accountsMarkersExtService,
            IFactory<IMapper> mapperFactory)
        {
            _controlsFactory = controlsFactory;
            _shellNavigator = shellNavigator;
            _showMessage = showMessage;
            _applicationInfo = applicationInfo;
            _metadataDTOService = metadataDTOService;
            _markersRepository = markersRepository;
            _validationInfoUIService = validationInfoUIService;
            _accountsMarkersExtService = accountsMarkersExtService;
            _mapper = mapperFactory.Get();
        }

        /// <summary>
        /// The three markers are read from the view model whatever the dialog returns, so callers
        /// must check the first element before using them.
        /// </summary>
        public (bool result, string marker1, string marker2, string pdMarker) ShowAccountJpkMarkersDialog(bool taxMarkers, AccountsArgs accountArgs)
        {
            var view = _controlsFactory.Create<AccountJpkMarkersView>();
            const string caption = "Znaczniki KR w słownikach";
            view.ViewModel.UnitType = accountArgs.UnitType;
            view.ViewModel.Position1Description = accountArgs.Position1Description;
            view.ViewModel.Position2Description = accountArgs.Position2Description;
            view.ViewModel.ProvidedAccountsText = string.Join(", ", accountArgs.Accounts);
            // With taxMarkers false, a Bilans subtype gives KR and any other subtype gives RZiS;
            // with taxMarkers true the subtype is ignored.
            view.ViewModel.MarkerType = taxMarkers ? JpkMarkerType.Tax :
                   accountArgs.Subtype == AccountSubtype.Bilans ? JpkMarkerType.KR : JpkMarkerType.RZiS;
            view.ViewModel.AccountType = accountArgs.AccountType;
            view.ViewModel.IsKRMarkersOverrideEnabled = true;
            // Only the initial markers matching the chosen type are seeded: PD for tax markers,
            // KR1 and KR2 otherwise.
            if (taxMarkers)
            {
                view.ViewModel.InitialAccountMarkerPD = accountArgs.MarkerPD;
            }
            else
            {
                view.ViewModel.InitialAccountMarkerKR1 = accountArgs.MarkerKR1;
                view.ViewModel.InitialAccountMarkerKR2 = accountArgs.MarkerKR2;
            }
            view.ViewModel.SelectedAccounts = accountArgs.SelectedAccounts;
            // Runs after all the view model properties above have been assigned.
            view.ViewModel.LoadCollection();
            var openParams = new FkOpenViewParams { OpenNewIfExists = false, Title = caption, CanMinimize = false };

            // ShowDialog returns a nullable bool; a null result counts as false.
            return (_shellNavigator.ShowDialog(view, openParams) ?? false, view.ViewModel.SelectedKRMarker1,
                view.ViewModel.SelectedKRMarker2, view.ViewModel.SelectedPDMarker);
        }

        /// <summary>
        /// Returns whether assignment may go ahead, opening the validation window when the service
        /// reports any messages.
        /// </summary>
        public bool CheckCanAssignMarkersToAccountsAndShowMessages(IList<Interfaces.Args.AccountMarkersAvailabilityArgs> accountsToCheck)
        {
            var result = _accountsMarkersExtService.CanAssignMarkersToAccounts(accountsToCheck);

            // A null result from the service means no assignment, and nothing is shown.
            if (result == null)
            {
                return false;
            }

            bool? validationInfoUIServiceResult = null;
            // The window is opened only when there are messages, so validationInfoUIServiceResult
            // stays null for an empty list.
            if (result.Count > 0)
            {
                validationInfoUIServiceResult = _validationInfoUIService.Show(result: result, togglingProc: null, closeProc: null, isDialog: false, caption: "Kontrola poprawności danych");
            }

            var hasError = result.Any(x => x.Severity == Sage.PL.Common.Metadata.API.DTO.MessageSeverity.Error);
            var hasWarning = result.Any(x => x.Severity == Sage.PL.Common.Metadata.API.DTO.MessageSeverity.Warning);
            // && binds tighter than ||. An empty list gives no error and a null window result, so
            // it returns true. Once messages were shown, the first clause is false, so the result
            // is true only when a warning exists and the window returned true. Messages that are
            // neither errors nor warnings therefore give false.
            return !hasError && !validationInfoUIServiceResult.HasValue || hasWarning && validationInfoUIServiceResult.GetValueOrDefault();
        }

        /// <summary>
        /// Saves KR1 and KR2 for every row's account. The PD marker in selectedMarkers is not
        /// passed on, and each returned tuple has a null PD marker.
        /// </summary>
        public List<(int AccountId, string Account, string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD)> AssignMarkersExtToAccounts(IList<AccountsMarkersTreeRow> treeRows, (string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD) selectedMarkers)
        {
            // The year comes from the first row, so all rows are assumed to share it, and an empty
            // list fails at this index.
            var yearId = treeRows[0].YearId;
            var accounts = treeRows.Select(r => (r.AccountId, r.Account)).ToList();
            var result = _accountsMarkersExtService.SaveAccountsMarkersExt(accounts, yearId, selectedMarkers.JpkMarkerKR1, selectedMarkers.JpkMarkerKR2);

            var finalResult = new List<(int AccountId, string Account, string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD)>();

            // The service's tuple items are taken in order as account id, account, KR1 and KR2.
            foreach (var item in result)
            {
                finalResult.Add((item.Item1, item.Item2, item.Item3, item.Item4, (string)null));
            }

            return finalResult;
        }
    }
}
