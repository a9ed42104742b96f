using Sage.PL.FK.Api.BusinessLayer.Enums;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels
{
    /// <summary>
    /// Wiersz drzewa obrotów na kontach.
    /// </summary>
    public class AccountingTurnoversTreeRow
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
        public AccountType IsDictionary { get; set; }
    }
}
