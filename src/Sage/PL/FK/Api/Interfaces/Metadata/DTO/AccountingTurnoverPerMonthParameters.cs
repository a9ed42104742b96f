/*
 * Carries the values of the monthly turnovers parameters window in MetadataField wrappers: the
 * account, a from–to date period, the switches Buffer, YearEndTransfer and IncludeBO, and the
 * EXTCurrency string.
 */
using System;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Dane okna parametrów obrotów miesięcznych na koncie.
    /// </summary>
    public class AccountingTurnoverPerMonthParameters : MetadataDTO
    {
        public MetadataField<string> Account { get; set; }

        public MetadataField<DateTime> PeriodFrom { get; set; }

        public MetadataField<DateTime> PeriodTo { get; set; }

        public MetadataField<bool> Buffer { get; set; }

        public MetadataField<bool> YearEndTransfer { get; set; }

        public MetadataField<bool> IncludeBO { get; set; }

        public MetadataField<string> EXTCurrency { get; set; }
    }
}
