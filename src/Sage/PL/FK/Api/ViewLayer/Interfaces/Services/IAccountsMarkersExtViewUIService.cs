/*
 * Declares an extended-markers service made of three calls. A dialog returns a success flag with
 * the KR1, KR2 and PD markers. A check shows messages and says whether assignment is allowed. A
 * third call assigns a marker triple to tree rows, returning tuples named exactly as
 * ITreeListView.UpdateAndRefreshNodes accepts them.
 */
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IAccountsMarkersExtViewUIService
    {
        (bool result, string marker1, string marker2, string pdMarker) ShowAccountJpkMarkersDialog(bool taxMarkers, AccountsArgs accountArgs);

        bool CheckCanAssignMarkersToAccountsAndShowMessages(IList<AccountMarkersAvailabilityArgs> accountsToCheck);

        List<(int AccountId, string Account, string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD)> AssignMarkersExtToAccounts(IList<AccountsMarkersTreeRow> treeRows, (string JpkMarkerKR1, string JpkMarkerKR2, string JpkMarkerPD) selectedMarkers);
    }
}
