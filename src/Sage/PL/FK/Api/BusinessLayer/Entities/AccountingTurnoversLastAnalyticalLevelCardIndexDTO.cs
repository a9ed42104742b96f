namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the last analytical level turnovers list.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexDTO
    {
        public string Account { get; set; }

        /// <summary>
        /// Obroty Wn i Ma konta w okresie i jego saldo.
        /// </summary>
        public decimal DebitTurnover { get; set; }

        public decimal CreditTurnover { get; set; }

        public decimal Balance { get; set; }
    }
}
