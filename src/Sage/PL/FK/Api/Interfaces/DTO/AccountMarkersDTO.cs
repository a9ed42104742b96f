/*
 * Holds one account's markers for one accounting year, keyed by YearId and AccountId, together
 * with a note and its importance flag.
 */
namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Znaczniki konta w roku obrachunkowym.
    /// </summary>
    public class AccountMarkersDTO
    {
        public int Id { get; set; }

        /// <summary>
        /// A short, matching the type of AccountingYearDTO.Id.
        /// </summary>
        public short YearId { get; set; }

        public int AccountId { get; set; }

        public string Account { get; set; }

        public string JpkMarkerKR1 { get; set; }

        public string JpkMarkerKR2 { get; set; }

        public string JpkMarkerPD { get; set; }

        public string Note { get; set; }

        public bool IsImportantNote { get; set; }
    }
}
