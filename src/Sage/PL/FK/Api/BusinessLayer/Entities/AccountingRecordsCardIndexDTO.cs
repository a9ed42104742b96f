/*
 * Carries one row as plain settable properties with no logic of its own. OperationDate and
 * DebitAmount are nullable while Amount is not, so readers must handle a missing date or debit.
 */
using System;

namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the accounting records list.
    /// </summary>
    public class AccountingRecordsCardIndexDTO
    {
        public long Id { get; set; }

        public long YearId { get; set; }

        public int DocumentId { get; set; }

        public int IdForSettlement { get; set; }

        public string Source { get; set; }

        public string Account { get; set; }

        public DateTime? OperationDate { get; set; }

        public string Document { get; set; }

        public decimal Amount { get; set; }

        public decimal? DebitAmount { get; set; }

        public decimal CurrencyAmount { get; set; }

        public string Currency { get; set; }

        /// <summary>
        /// HasEdp is held as a string, not a bool, so compare its text rather than testing it as a
        /// flag.
        /// </summary>
        public string HasEdp { get; set; }

        public string NumberKSeF { get; set; }
    }
}
