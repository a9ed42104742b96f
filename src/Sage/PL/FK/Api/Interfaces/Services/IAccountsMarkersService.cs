/*
 * Contract for checking, assigning and copying JPK markers on accounts; the assign and copy calls
 * both take the balance and profit-and-loss arrangement ids and return the same per-account tuple
 * of text and marker texts.
 */
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Args;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Nadawanie i usuwanie znaczników JPK_KR_PD na kontach.
    /// </summary>
    public interface IAccountsMarkersService
    {
        List<DataFieldMessage> CanAssignMarkersToAccounts(IList<AccountMarkersAvailabilityArgs> accountsToCheck, JpkMarkersType jpkType);

        /// <summary>
        /// selectedMarkers packs the KR, KR2 and PD choices into one value, and recursiveOperation
        /// is a flag set by the caller.
        /// </summary>
        List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)> AssignMarkersToAccounts(
            List<AccountMarkersOperationArgs> accounts,
            int balanceArrangementId,
            int profitAndLossArrangementId,
            (string KR, string KR2, string PD) selectedMarkers,
            bool recursiveOperation);

        /// <summary>
        /// Takes the same account list as CopyKRMarkersToAccountsInBranches and returns nothing.
        /// </summary>
        void ValidateCanCopyKRMarkersToAccountsInBranches(List<AccountMarkersOperationArgs> accounts);

        List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)> CopyKRMarkersToAccountsInBranches(
            List<AccountMarkersOperationArgs> accounts,
            int balanceArrangementId,
            int profitAndLossArrangementId);
    }
}
