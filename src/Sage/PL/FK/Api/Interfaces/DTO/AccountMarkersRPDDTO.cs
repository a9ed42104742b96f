/*
 * Carries one income tax settlement position for one accounting year, with calculated, correction
 * and final amounts that may each be null.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Dane pozycji rozliczenia podatku dochodowego (RPD) w roku obrachunkowym.
    /// </summary>
    public class AccountMarkersRPDDTO
    {
        public int Id { get; set; }

        public short YearId { get; set; }

        public string Symbol { get; set; }

        public bool IsMain { get; set; }

        /// <summary>
        /// NotMapped leaves this property and JpkMarkerPDPB out of the entity mapping, so neither
        /// of them has a database column.
        /// </summary>
        [NotMapped]
        public string JpkMarkerPD { get; set; }

        [NotMapped]
        public string JpkMarkerPDPB { get; set; }

        public decimal? CalculatedAmount { get; set; }

        public decimal? CorrectionAmount { get; set; }

        public decimal? FinalAmount { get; set; }

        public string Note { get; set; }

        public bool IsImportantNote { get; set; }
    }
}
