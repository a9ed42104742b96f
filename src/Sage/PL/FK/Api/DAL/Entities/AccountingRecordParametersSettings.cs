/*
 * Parameters kept for one accounting records list. FKDbContext keys them by Uid.
 * UpdateAccountingRecordParametersSettings sets every property from the list's XML and sets
 * Account to empty when the XML has none.
 */
using System;

namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Parametry listy zapisów na kontach o identyfikatorze Uid.
    /// </summary>
    public class AccountingRecordParametersSettings
    {
        public string Uid { get; set; }

        public string Account { get; set; }

        public DateTime PeriodFrom { get; set; }

        public DateTime PeriodTo { get; set; }

        public decimal AmountFrom { get; set; }

        public decimal AmountTo { get; set; }

        public bool Buffer { get; set; }

        public bool AddAmountsAccountedForFinancialResultAccount { get; set; }
    }
}
