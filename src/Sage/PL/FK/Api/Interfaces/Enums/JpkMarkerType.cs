namespace Sage.PL.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Rodzaj znacznika JPK_KR_PD: podatkowy (PD), bilansowy (KR) lub rachunku zysków i strat.
    /// </summary>
    public enum JpkMarkerType
    {
        Tax,
        KR,
        RZiS,
    }
}
