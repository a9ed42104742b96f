namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the accounting turnovers per month list: one account in one period.
    /// </summary>
    public class AccountingTurnoversPerMonthCardIndexDTO
    {
        public string Account { get; set; }

        public string Period { get; set; }

        /// <summary>
        /// Obroty Wn i Ma konta w okresie i jego saldo.
        /// </summary>
        public decimal DebitTurnover { get; set; }

        public decimal CreditTurnover { get; set; }

        public decimal Balance { get; set; }
    }
}
