namespace Sage.PL.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Rodzaj znacznika JPK_KR_PD: podatkowy (PD), bilansowy (KR) lub rachunku zysków i strat; znany
    /// też pod nazwami MarkerPD, MarkerKR1 i MarkerKR2.
    /// </summary>
    public enum JpkMarkerType
    {
        Tax,
        KR,
        RZiS,
        MarkerPD = Tax,
        MarkerKR1 = KR,
        MarkerKR2 = RZiS,
    }
}
