using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Parametry JPK_KR_PD roku obrachunkowego: układy bilansu oraz rachunku zysków i strat.
    /// </summary>
    public class JPK_KR_PD_Settings : MetadataDTO
    {
        public MetadataField<int> BalanceArrangement { get; set; }

        public MetadataField<int> ProfitAndLossArrangement { get; set; }

        /// <summary>
        /// Typ jednostki: nazwa wartości JPK_KR_PD_UnitType.
        /// </summary>
        public MetadataField<string> UnitType { get; set; }
    }
}
