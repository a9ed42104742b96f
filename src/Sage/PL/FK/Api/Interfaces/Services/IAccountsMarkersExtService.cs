/*
 * Contract for checking accounts before markers are given to them, saving two KR marker values
 * onto the listed accounts of one year, and asking whether that year allows overriding.
 */
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.FK.Api.Interfaces.Args;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Nadpisywanie znaczników KR na kontach słownikowych.
    /// </summary>
    public interface IAccountsMarkersExtService
    {
        List<DataFieldMessage> CanAssignMarkersToAccounts(IList<AccountMarkersAvailabilityArgs> accountsToCheck);

        List<(int, string, string, string)> SaveAccountsMarkersExt(List<(int AccountId, string Account)> accounts, int yearId, string jpkMarkerKR1, string jpkMarkerKR2);

        bool IsJpkKRMarkersOverridingEnabled(int yearId);
    }
}
