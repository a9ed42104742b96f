/*
 * Carries the values of the accounting records parameters window, each in a MetadataField wrapper:
 * an account string, a from–to date period, a from–to amount range, and the two switches Buffer
 * and AddAmountsAccountedForFinancialResultAccount.
 */
using System;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Dane okna parametrów zapisów na kontach.
    /// </summary>
    public class AccountingRecordParameters : MetadataDTO
    {
        public MetadataField<string> Account { get; set; }

        public MetadataField<DateTime> PeriodFrom { get; set; }

        public MetadataField<DateTime> PeriodTo { get; set; }

        public MetadataField<decimal> AmountFrom { get; set; }

        public MetadataField<decimal> AmountTo { get; set; }

        public MetadataField<bool> Buffer { get; set; }

        public MetadataField<bool> AddAmountsAccountedForFinancialResultAccount { get; set; }
    }
}
