// Stand-in for the host's Sage.PL.JPK.ApplicationLayer.Interface contracts.
namespace Sage.PL.JPK.ApplicationLayer.Interface
{
    public interface IJpkExportUIService
    {
    }

    public interface IJpkFinancialYearProvider
    {
    }

    public interface IJpkParametersUIService
    {
    }

    public interface IJpkReportToExcelExportService
    {
    }

    public interface IJpkReportToExcelExportServicePlugin
    {
    }

    public interface IJpkSubjectRepository
    {
    }

    public interface IJpkToXmlExportService
    {
    }

    public interface IJpkToXmlExportServicePlugin
    {
    }
}
