/*
 * Holds the state of a JPK_KR_PD marker choice for accounts. Callers set the unit type, marker
 * type and the accounts' current markers, then call LoadCollection. That call fills Markers and
 * copies the initial markers into the three selections. Markers stays null until LoadCollection
 * runs, and the selections take the initial values only at that call, so the Initial properties
 * must be set before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Wybór znaczników JPK_KR_PD dla kont: znaczniki rodzaju MarkerType dla rodzaju jednostki,
    /// z zaznaczonymi początkowo znacznikami kont.
    /// </summary>
    public class AccountJpkMarkersViewModel
    {
        private readonly IAccountJpkMarkersRepository _accountJpkMarkersRepository;

        public AccountJpkMarkersViewModel(IAccountJpkMarkersRepository accountJpkMarkersRepository)
        {
            _accountJpkMarkersRepository = accountJpkMarkersRepository;
        }

        public string UnitType { get; set; }

        public string Position1Description { get; set; }

        public string Position2Description { get; set; }

        public string ProvidedAccountsText { get; set; }

        public JpkMarkerType MarkerType { get; set; }

        public int? AccountType { get; set; }

        public bool IsKRMarkersOverrideEnabled { get; set; }

        public string InitialAccountMarkerPD { get; set; }

        public string InitialAccountMarkerKR1 { get; set; }

        public string InitialAccountMarkerKR2 { get; set; }

        public List<AccountsMarkersTreeRow> SelectedAccounts { get; set; }

        public List<AccountJpkMarkerDTO> Markers { get; private set; }

        public string SelectedKRMarker1 { get; set; }

        public string SelectedKRMarker2 { get; set; }

        public string SelectedPDMarker { get; set; }

        /// <summary>
        /// Loads the markers to choose from and selects the accounts' current ones.
        /// </summary>
        public void LoadCollection()
        {
            // A UnitType that does not parse as JPK_KR_PD_UnitType, null or empty included, gives
            // a null unit rather than an error.
            var unitType = Enum.TryParse(UnitType, out JPK_KR_PD_UnitType parsed) ? parsed : (JPK_KR_PD_UnitType?)null;
            // The second argument is true only for the Tax marker type; the Where then keeps only
            // the returned markers whose type equals MarkerType exactly.
            Markers = _accountJpkMarkersRepository.ReadMarkersForUnit(unitType, MarkerType == JpkMarkerType.Tax)
                .Where(m => m.MarkerType == MarkerType)
                .ToList();
            // Overwrites any selection made before this call, so calling LoadCollection again
            // resets the choice to the initial markers.
            SelectedPDMarker = InitialAccountMarkerPD;
            SelectedKRMarker1 = InitialAccountMarkerKR1;
            SelectedKRMarker2 = InitialAccountMarkerKR2;
        }
    }
}
