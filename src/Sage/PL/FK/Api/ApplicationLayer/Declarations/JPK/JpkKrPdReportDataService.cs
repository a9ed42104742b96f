/*
 * Implements IJpkKrPdReportDataService, which itself declares no members.
 */
namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.JPK
{
    public class JpkKrPdReportDataService : IJpkKrPdReportDataService
    {
    }
}
