namespace Sage.PL.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Rodzaj nadawanych znaczników JPK_KR_PD; JpkPDMarker to inna nazwa znaczników PD.
    /// </summary>
    public enum JpkMarkersType
    {
        KR,
        PD,
        KR1KR2,
        JpkPDMarker = PD,
    }
}
