using System.Collections.Generic;
using System.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Nadpisywanie znaczników KR w słownikach: tylko na kontach ostatniego poziomu analityki,
    /// które są elementami słownika lub kartoteki albo leżą pod słownikiem.
    /// </summary>
    public class AccountsMarkersExtService : IAccountsMarkersExtService
    {
        private const string AccountNotAvailable = "Konto {0}: znaczniki KR w słownikach można nadpisać tylko na kontach na ostatnim poziomie analityki zawierających elementy słownika lub kartoteki.";

        private readonly IGenericRepository<AccountMarkersExtDTO> _markersExtRepository;
        private readonly IMetadataDTOGenericService _metadataDTOService;
        private readonly IApplicationInfo _applicationInfo;

        public AccountsMarkersExtService(IGenericRepository<AccountMarkersExtDTO> markersExtRepository, IMetadataDTOGenericService metadataDTOService, IApplicationInfo applicationInfo)
        {
            _markersExtRepository = markersExtRepository;
            _metadataDTOService = metadataDTOService;
            _applicationInfo = applicationInfo;
        }

        /// <summary>
        /// One error for each account the markers cannot be overridden on; empty when all can.
        /// </summary>
        public List<DataFieldMessage> CanAssignMarkersToAccounts(IList<AccountMarkersAvailabilityArgs> accountsToCheck)
        {
            return accountsToCheck
                .Where(a => !(a.LastLevel && (a.IsDictionaryElement || a.HasDictionaryAncestor)))
                .Select(a => new DataFieldMessage { Message = string.Format(AccountNotAvailable, a.Account), Severity = MessageSeverity.Error })
                .ToList();
        }

        /// <summary>
        /// Stores the KR markers of each account for the year, creating its row or updating the
        /// one it has, and returns the accounts with the markers saved.
        /// </summary>
        public List<(int, string, string, string)> SaveAccountsMarkersExt(List<(int AccountId, string Account)> accounts, int yearId, string jpkMarkerKR1, string jpkMarkerKR2)
        {
            var result = new List<(int, string, string, string)>();
            foreach (var (accountId, account) in accounts)
            {
                var row = _markersExtRepository.Read(m => m.YearId == yearId && m.AccountId == accountId).SingleOrDefault();
                var isUpdate = row != null;
                row = row ?? new AccountMarkersExtDTO { YearId = yearId, AccountId = accountId };
                row.Account = account;
                row.JpkMarkerKR1 = jpkMarkerKR1;
                row.JpkMarkerKR2 = jpkMarkerKR2;
                if (isUpdate)
                {
                    _markersExtRepository.Update(row);
                }
                else
                {
                    _markersExtRepository.Create(row);
                }

                result.Add((accountId, account, jpkMarkerKR1, jpkMarkerKR2));
            }

            return result;
        }
    
        /// <summary>
        /// KR markers can be overridden in a year whose JPK_KR_PD settings choose a balance or a
        /// profit and loss arrangement.
        /// </summary>
        public bool IsJpkKRMarkersOverridingEnabled(int yearId)
        {
            var operationResult = _metadataDTOService.Read(out JPK_KR_PD_Settings settings, yearId, new Dictionary<string, object> { { "ModuleCode", _applicationInfo.ModuleCode } });
            return settings != null && !operationResult.IsError && (settings.BalanceArrangement.Value > 0 || settings.ProfitAndLossArrangement.Value > 0);
        }
    }
}
