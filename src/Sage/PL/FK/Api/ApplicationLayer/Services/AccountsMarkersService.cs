using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Nadawanie i usuwanie znaczników JPK_KR_PD na kontach: elementy słownika lub kartoteki (a dla
    /// znaczników KR także konta pod słownikiem) biorą znaczniki ze swojego konta.
    /// </summary>
    public class AccountsMarkersService : IAccountsMarkersService
    {
        private const string AccountNotAvailable = "Konto {0}: nie można nadać znaczników kontu, które jest elementem słownika lub kartoteki albo znajduje się pod słownikiem.";

        private readonly IGenericRepository<AccountMarkersDTO> _markersRepository;
        private readonly IGenericRepository<AccountsPlanEntry> _accountsPlanRepository;

        public AccountsMarkersService(IGenericRepository<AccountMarkersDTO> markersRepository, IGenericRepository<AccountsPlanEntry> accountsPlanRepository)
        {
            _markersRepository = markersRepository;
            _accountsPlanRepository = accountsPlanRepository;
        }

        /// <summary>
        /// One error for each account the markers cannot be assigned to; empty when all can.
        /// </summary>
        public List<DataFieldMessage> CanAssignMarkersToAccounts(IList<AccountMarkersAvailabilityArgs> accountsToCheck, JpkMarkersType jpkType)
        {
            return accountsToCheck
                .Where(a => a.IsDictionaryElement || jpkType != JpkMarkersType.PD && a.HasDictionaryAncestor)
                .Select(a => new DataFieldMessage { Message = string.Format(AccountNotAvailable, a.Account), Severity = MessageSeverity.Error })
                .ToList();
        }

        /// <summary>
        /// Stores the selected markers on each account of its year, creating its markers row or
        /// updating the one it has: a null marker is left as it is, an empty one is removed. A
        /// recursive operation also covers the lower-level accounts of the plan (e.g. 201-1 and
        /// 201-1-5 under 201). Returns every account changed with its markers.
        /// </summary>
        public List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)> AssignMarkersToAccounts(
            List<AccountMarkersOperationArgs> accounts,
            int balanceArrangementId,
            int profitAndLossArrangementId,
            (string KR, string KR2, string PD) selectedMarkers,
            bool recursiveOperation)
        {
            var result = new List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)>();
            foreach (var args in accounts)
            {
                var yearId = (short)args.YearId;
                var targets = new List<(int AccountId, string Account)> { (args.AccountId, args.Account) };
                if (recursiveOperation)
                {
                    var prefix = args.Account + "-";
                    targets.AddRange(_accountsPlanRepository.Read(p => p.rokId == yearId && p.konto.StartsWith(prefix)).Select(p => (p.id, p.konto)));
                }

                foreach (var (accountId, account) in targets.Where(t => !result.Any(r => r.AccountId == t.AccountId)))
                {
                    var row = ReadMarkers(yearId, account);
                    var isUpdate = row != null;
                    row = row ?? new AccountMarkersDTO { YearId = yearId, AccountId = accountId, Account = account };
                    row.JpkMarkerKR1 = Change(row.JpkMarkerKR1, selectedMarkers.KR);
                    row.JpkMarkerKR2 = Change(row.JpkMarkerKR2, selectedMarkers.KR2);
                    row.JpkMarkerPD = Change(row.JpkMarkerPD, selectedMarkers.PD);
                    if (isUpdate)
                    {
                        _markersRepository.Update(row);
                    }
                    else
                    {
                        _markersRepository.Create(row);
                    }

                    result.Add((accountId, account, row.JpkMarkerKR1, row.JpkMarkerKR2, row.JpkMarkerPD));
                }
            }

            return result;
        }

        /// <summary>
        /// Throws with the reasons when the KR markers of the accounts cannot be copied: no
        /// accounts, an account without its data, accounts of different years, or none of them
        /// with a KR marker.
        /// </summary>
        public void ValidateCanCopyKRMarkersToAccountsInBranches(List<AccountMarkersOperationArgs> accounts)
        {
            var errors = new List<string>();
            if (accounts == null || accounts.Count == 0)
            {
                errors.Add("Nie wybrano kont.");
            }
            else if (accounts.Any(a => a.AccountId <= 0 || string.IsNullOrEmpty(a.Account)))
            {
                errors.Add("Brak danych konta.");
            }
            else
            {
                if (accounts.Any(a => a.YearId != accounts[0].YearId))
                {
                    errors.Add("Wybrano konta z różnych lat obrachunkowych.");
                }

                if (!accounts.Any(a => HasKRMarker(ReadMarkers((short)a.YearId, a.Account))))
                {
                    errors.Add("Nie wybrano kont posiadających znacznik KR.");
                }
            }

            if (errors.Count > 0)
            {
                throw new ArgumentException(string.Join(Environment.NewLine, errors));
            }
        }

        /// <summary>
        /// Gives every account below each account with a KR marker, down to the last analytic
        /// level, the KR markers of that account (a missing one removed); accounts without a KR
        /// marker are skipped. An account selected below another one keeps its own markers for its
        /// branch. Returns every account changed with its markers.
        /// </summary>
        public List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)> CopyKRMarkersToAccountsInBranches(
            List<AccountMarkersOperationArgs> accounts,
            int balanceArrangementId,
            int profitAndLossArrangementId)
        {
            var result = new List<(int AccountId, string Text, string markerKR1Text, string markerKR2Text, string PDMarkerText)>();
            var sources = accounts
                .OrderBy(a => a.Account, StringComparer.Ordinal)
                .Select(a => (Args: a, Markers: ReadMarkers((short)a.YearId, a.Account)))
                .Where(s => HasKRMarker(s.Markers))
                .ToList();
            foreach (var (args, markers) in sources)
            {
                var copied = AssignMarkersToAccounts(new List<AccountMarkersOperationArgs> { args }, balanceArrangementId, profitAndLossArrangementId,
                    (markers.JpkMarkerKR1 ?? string.Empty, markers.JpkMarkerKR2 ?? string.Empty, null), true);
                result.RemoveAll(r => copied.Any(c => c.AccountId == r.AccountId));
                result.AddRange(copied);
            }

            return result;
        }

        private AccountMarkersDTO ReadMarkers(short yearId, string account)
        {
            return _markersRepository.Read(m => m.YearId == yearId && m.Account == account).SingleOrDefault();
        }

        private static bool HasKRMarker(AccountMarkersDTO markers)
        {
            return !string.IsNullOrEmpty(markers?.JpkMarkerKR1) || !string.IsNullOrEmpty(markers?.JpkMarkerKR2);
        }

        private static string Change(string marker, string selected)
        {
            return selected == null ? marker : selected == string.Empty ? null : selected;
        }
    }
}
