/*
 * Builds the rows of the marker tree for the current year's accounts. ReadRows reads the year's
 * JPK_KR_PD settings into Data and joins each account with its marker and extended-marker records
 * by account id. It works out each row's place in the tree from the hyphens in the account
 * numbers. Setting Parameters raises ParametersChanged, and ReadRows uses Parameters only for the
 * show-only-assigned filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Konta planu kont bieżącego roku ze znacznikami JPK_KR_PD oraz dane okna nadawania
    /// znaczników: układy i typ jednostki z parametrów JPK_KR_PD roku.
    /// </summary>
    public class AccountsMarkersTreeViewModel
    {
        private readonly IGenericRepository<AccountsPlanEntry> _accountsRepository;
        private readonly IGenericRepository<AccountMarkersDTO> _markersRepository;
        private readonly IGenericRepository<AccountMarkersExtDTO> _markersExtRepository;
        private readonly IMetadataDTOGenericService _metadataService;
        private readonly IApplicationInfo _applicationInfo;
        private readonly IDateProvider _dateProvider;
        /// <summary>
        /// Null until set; while it is null, ReadRows applies no filter and returns every account.
        /// </summary>
        private AccountsMarkersParameters _parameters;

        public AccountsMarkersTreeViewModel(IGenericRepository<AccountsPlanEntry> accountsRepository,
            IGenericRepository<AccountMarkersDTO> markersRepository, IGenericRepository<AccountMarkersExtDTO> markersExtRepository,
            IMetadataDTOGenericService metadataService, IApplicationInfo applicationInfo, IDateProvider dateProvider)
        {
            _accountsRepository = accountsRepository;
            _markersRepository = markersRepository;
            _markersExtRepository = markersExtRepository;
            _metadataService = metadataService;
            _applicationInfo = applicationInfo;
            _dateProvider = dateProvider;
        }

        /// <summary>
        /// Raised when the parameters change, so that the tree reads its rows again.
        /// </summary>
        public event EventHandler ParametersChanged;

        public AccountsMarkersParameters Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
                // Raised on every set, even when the same object is assigned again.
                ParametersChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// BalanceArrangementId, ProfitAndLossArrangementId (0 when not chosen), UnitType and
        /// ShowOnlyAssignedPositions, as at the last reading of the rows.
        /// </summary>
        public Dictionary<string, object> Data { get; } = new Dictionary<string, object>();

        /// <summary>
        /// The accounts of the current year with their markers, only the accounts with some marker
        /// when the parameters ask for it; the data of the window read again.
        /// </summary>
        public List<AccountsMarkersTreeRow> ReadRows()
        {
            var yearId = _dateProvider.GetCurrentYearId();
            // Reads the year's JPK_KR_PD settings, filtered by the running module's code.
            var result = _metadataService.Read(out JPK_KR_PD_Settings settings, yearId,
                new Dictionary<string, object> { { "ModuleCode", _applicationInfo.ModuleCode } });
            // Without settings, or when the read reports an error, both arrangement ids become 0
            // and UnitType becomes null.
            var hasSettings = settings != null && !result.IsError;
            // A null Parameters or a null ShowOnlyAssignedPositions counts as false.
            var showOnlyAssigned = Parameters?.ShowOnlyAssignedPositions?.Value ?? false;
            Data["BalanceArrangementId"] = hasSettings ? settings.BalanceArrangement?.Value ?? 0 : 0;
            Data["ProfitAndLossArrangementId"] = hasSettings ? settings.ProfitAndLossArrangement?.Value ?? 0 : 0;
            Data["UnitType"] = hasSettings ? settings.UnitType?.Value : null;
            Data["ShowOnlyAssignedPositions"] = showOnlyAssigned;

            // Both dictionaries are keyed by AccountId, so a second record for the same account in
            // the year makes ToDictionary throw.
            var markers = _markersRepository.Read(m => m.YearId == yearId).ToDictionary(m => m.AccountId);
            var markersExt = _markersExtRepository.Read(m => m.YearId == yearId).ToDictionary(m => m.AccountId);
            // Materialized because it is enumerated three times below.
            var accounts = _accountsRepository.Read(a => a.rokId == yearId).ToList();
            // Collects every prefix that ends just before a hyphen: "201-1-05" adds "201" and
            // "201-1". All other characters add null, which no account number matches.
            var parents = new HashSet<string>(accounts.SelectMany(a => a.konto.Select((c, i) => c == '-' ? a.konto.Substring(0, i) : null)));
            // Maps account number to account type, used to find an element's parent type.
            // Duplicate account numbers make ToDictionary throw.
            var types = accounts.ToDictionary(a => a.konto, a => a.typ);
            var rows = accounts.Select(a =>
            {
                // When an account has no record, the marker stays null, so its fields are null and
                // IsImportantNote is false.
                markers.TryGetValue(a.id, out var marker);
                markersExt.TryGetValue(a.id, out var markerExt);
                // LastLevel is true when no other account's number starts with this one followed
                // by a hyphen. IsDictionaryElement looks at the text before the last hyphen:
                // "201-5" is an element when an account "201" exists whose type is not
                // AccountType.Account.
                return new AccountsMarkersTreeRow
                {
                    YearId = yearId,
                    AccountId = a.id,
                    Account = a.konto,
                    AccountShortcut = a.nazwa,
                    JpkMarkerKR1 = marker?.JpkMarkerKR1,
                    JpkMarkerKR2 = marker?.JpkMarkerKR2,
                    JpkMarkerPD = marker?.JpkMarkerPD,
                    JpkMarkerKR1Ext = markerExt?.JpkMarkerKR1,
                    JpkMarkerKR2Ext = markerExt?.JpkMarkerKR2,
                    Note = marker?.Note,
                    IsImportantNote = marker?.IsImportantNote ?? false,
                    LastLevel = !parents.Contains(a.konto),
                    IsDictionary = a.typ,
                    IsDictionaryElement = a.konto.Contains('-') && types.TryGetValue(a.konto.Substring(0, a.konto.LastIndexOf('-')), out var parentType)
                        && parentType != AccountType.Account,
                };
            });
            // With the filter on, a row stays only when the first non-null of KR1, KR2 and PD is
            // non-empty. The Ext markers are not checked.
            return rows
                .Where(r => !showOnlyAssigned || !string.IsNullOrEmpty(r.JpkMarkerKR1 ?? r.JpkMarkerKR2 ?? r.JpkMarkerPD))
                .ToList();
        }
    }
}
