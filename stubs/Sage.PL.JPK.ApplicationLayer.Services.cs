// Stand-in for the host's Sage.PL.JPK.ApplicationLayer.Services contracts.
using Sage.PL.JPK.ApplicationLayer.Interface;
namespace Sage.PL.JPK.ApplicationLayer.Services
{
    public class JpkReportsExportService
    {
    }

    public class JpkReportToExcelExportService : IJpkReportToExcelExportService
    {
    }

    public class JpkToXmlExportService : IJpkToXmlExportService
    {
    }
}
