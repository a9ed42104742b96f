namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Wiersz BO albo OR (Document) konta na liście zapisów o identyfikatorze Uid; Id jest ujemne,
    /// bo wiersz nie jest zapisem.
    /// </summary>
    public class AccountingRecordBOORComponent
    {
        public string Uid { get; set; }

        public long Id { get; set; }

        public short YearId { get; set; }

        public string Account { get; set; }

        public string Document { get; set; }

        public decimal DebitAmount { get; set; }

        public decimal CreditAmount { get; set; }
    }
}
