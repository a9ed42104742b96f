/*
 * Declares a plain RPD settlement row with no behaviour of its own. IAccountsMarkersRPDUIService
 * reads these rows, recalculates them as a list and saves them.
 */
namespace Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels
{
    /// <summary>
    /// Wiersz rozliczenia podatku dochodowego: pozycja główna albo jej pozycja ze znacznikiem PD.
    /// </summary>
    public class AccountsMarkersRPDRow
    {
        public string Field { get; set; }

        public string Symbol { get; set; }

        public string Description { get; set; }

        public string JpkMarkerPD { get; set; }

        public string JpkMarkerPDPB { get; set; }

        public bool IsMain { get; set; }

        /// <summary>
        /// These three amounts are nullable, and null is distinct from zero, so code reading them
        /// must handle a missing value.
        /// </summary>
        public decimal? CalculatedAmount { get; set; }

        public decimal? CorrectionAmount { get; set; }

        public decimal? FinalAmount { get; set; }

        public string Note { get; set; }

        public bool IsImportantNote { get; set; }
    }
}
