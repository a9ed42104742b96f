using Sage.PL.FK.Api.BusinessLayer.Enums;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels
{
    /// <summary>
    /// Wiersz drzewa kont w oknie nadawania znaczników JPK_KR_PD.
    /// </summary>
    public class AccountsMarkersTreeRow
    {
        public int YearId { get; set; }

        public int AccountId { get; set; }

        public string Account { get; set; }

        public string JpkMarkerKR1 { get; set; }

        public string JpkMarkerKR2 { get; set; }

        /// <summary>
        /// Rodzaj analityki konta: słownik lub kartoteka, gdy różny od domyślnego.
        /// </summary>
        public AccountType IsDictionary { get; set; }

        public bool IsDictionaryElement { get; set; }

        public bool HasDictionaryAncestor { get; set; }
    }
}
