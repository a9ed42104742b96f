/*
 * Carries the arguments for opening the JPK markers window as get-only properties that only the
 * constructor sets. The two lists are stored by reference, so later changes the caller makes to
 * them still show through these properties.
 */
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Konta, dla których otwierane jest okno znaczników JPK.
    /// </summary>
    public class AccountsArgs
    {
        /// <summary>
        /// Stores each argument as given, with no checks, so any of the strings, either list or
        /// accountType may be null.
        /// </summary>
        public AccountsArgs(AccountSubtype subtype, string unitType, string position1Description, string position2Description,
            List<string> accounts, int? accountType, string markerKR1, string markerKR2, string markerPD,
            List<AccountsMarkersTreeRow> selectedAccounts)
        {
            Subtype = subtype;
            UnitType = unitType;
            Position1Description = position1Description;
            Position2Description = position2Description;
            Accounts = accounts;
            AccountType = accountType;
            MarkerKR1 = markerKR1;
            MarkerKR2 = markerKR2;
            MarkerPD = markerPD;
            SelectedAccounts = selectedAccounts;
        }

        public AccountSubtype Subtype { get; }

        public string UnitType { get; }

        public string Position1Description { get; }

        public string Position2Description { get; }

        public List<string> Accounts { get; }

        public int? AccountType { get; }

        /// <summary>
        /// MarkerKR1, MarkerKR2 and MarkerPD are plain strings here, not JpkMarkerType values.
        /// </summary>
        public string MarkerKR1 { get; }

        public string MarkerKR2 { get; }

        public string MarkerPD { get; }

        public List<AccountsMarkersTreeRow> SelectedAccounts { get; }
    }
}
