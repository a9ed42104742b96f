namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Parametry JPK_KR_PD roku obrachunkowego YearId.
    /// </summary>
    public class JpkKrPdSettings
    {
        public int YearId { get; set; }

        public string UnitType { get; set; }

        public int BalanceArrangement { get; set; }

        public int ProfitAndLossArrangement { get; set; }
    }
}
