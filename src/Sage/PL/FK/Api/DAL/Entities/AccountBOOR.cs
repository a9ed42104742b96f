namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Bilans otwarcia (BO) i obroty rozpoczęcia (OR) konta w roku obrachunkowym.
    /// </summary>
    public class AccountBOOR
    {
        public int Id { get; set; }

        public short YearId { get; set; }

        public string Account { get; set; }

        public decimal BODebit { get; set; }

        public decimal BOCredit { get; set; }

        public decimal ORDebit { get; set; }

        public decimal ORCredit { get; set; }
    }
}
