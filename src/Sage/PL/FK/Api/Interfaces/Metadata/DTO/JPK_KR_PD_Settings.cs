using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Parametry JPK_KR_PD roku obrachunkowego: typ jednostki (nazwa wartości JPK_KR_PD_UnitType)
    /// oraz układy bilansu i rachunku zysków i strat.
    /// </summary>
    public class JPK_KR_PD_Settings : MetadataDTO
    {
        public MetadataField<string> UnitType { get; set; }

        public MetadataField<int> BalanceArrangement { get; set; }

        public MetadataField<int> ProfitAndLossArrangement { get; set; }
    }
}
