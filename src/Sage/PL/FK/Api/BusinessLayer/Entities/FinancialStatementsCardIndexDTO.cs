namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Wiersz sprawozdania: obroty i saldo konta w roku obrachunkowym.
    /// </summary>
    public class FinancialStatementsCardIndexDTO
    {
        public string Account { get; set; }

        public decimal DebitAmount { get; set; }

        public decimal CreditAmount { get; set; }

        /// <summary>
        /// Saldo: obroty Wn pomniejszone o obroty Ma.
        /// </summary>
        public decimal Balance { get; set; }
    }
}
