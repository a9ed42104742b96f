// Stand-in for the host's JPK domain (Sage.PL.JPK.ApplicationLayer.Domain): the kinds of JPK report.
namespace Sage.PL.JPK.ApplicationLayer.Domain
{
    public enum ReportType
    {
        Jpk_V7M,
        Jpk_V7K,
        COIT8E_DEKLARACJA11,
    }
}
