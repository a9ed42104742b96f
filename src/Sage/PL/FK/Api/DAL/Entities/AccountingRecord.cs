using System;

namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Zapis na koncie; Source zaczyna się od "b" dla bufora i od "k" dla ksiąg.
    /// </summary>
    public class AccountingRecord
    {
        public long Id { get; set; }

        public string Source { get; set; }

        public int ControlSettlement { get; set; }

        public short YearId { get; set; }

        public DateTime? OperationDate { get; set; }

        public string Account { get; set; }

        public decimal DebitAmount { get; set; }

        public decimal CreditAmount { get; set; }
    }
}
