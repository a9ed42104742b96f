// Stand-in for the JPK module's export services (Sage.PL.JPK.ApplicationLayer.Services).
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
