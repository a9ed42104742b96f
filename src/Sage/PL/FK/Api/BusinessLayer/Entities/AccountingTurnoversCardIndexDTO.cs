using Sage.PL.FK.Api.BusinessLayer.Enums;

namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the accounting turnovers list.
    /// </summary>
    public class AccountingTurnoversCardIndexDTO
    {
        public string Account { get; set; }

        /// <summary>
        /// Obroty Wn i Ma konta w okresie i jego saldo.
        /// </summary>
        public decimal DebitTurnover { get; set; }

        public decimal CreditTurnover { get; set; }

        public decimal Balance { get; set; }

        /// <summary>
        /// Rodzaj analityki konta: słownik lub kartoteka, gdy różny od domyślnego.
        /// </summary>
        public AccountType AccountType { get; set; }
    }
}
