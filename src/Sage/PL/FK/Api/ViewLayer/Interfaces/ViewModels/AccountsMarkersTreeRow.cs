using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.Enums;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels
{
    /// <summary>
    /// Wiersz drzewa kont w oknie nadawania znaczników JPK_KR_PD.
    /// </summary>
    public class AccountsMarkersTreeRow
    {
        public short YearId { get; set; }

        public int AccountId { get; set; }

        public string Account { get; set; }

        public string AccountShortcut { get; set; }

        public AccountSubtype AccountSubtype { get; set; }

        public int? AccountType { get; set; }

        public string JpkMarkerKR1 { get; set; }

        public string JpkMarkerKR2 { get; set; }

        public string JpkMarkerPD { get; set; }

        /// <summary>
        /// Znaczniki KR nadpisane w słowniku.
        /// </summary>
        public string JpkMarkerKR1Ext { get; set; }

        public string JpkMarkerKR2Ext { get; set; }

        public string Position1DescriptionExt { get; set; }

        public string Position2DescriptionExt { get; set; }

        public string Note { get; set; }

        public bool IsImportantNote { get; set; }

        /// <summary>
        /// Konto na ostatnim poziomie analityki.
        /// </summary>
        public bool LastLevel { get; set; }

        /// <summary>
        /// Rodzaj analityki konta: słownik lub kartoteka, gdy różny od domyślnego.
        /// </summary>
        public AccountType IsDictionary { get; set; }

        public bool IsDictionaryElement { get; set; }

        public bool HasDictionaryAncestor { get; set; }
    }
}
