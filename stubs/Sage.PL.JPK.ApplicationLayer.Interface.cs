// Stand-in for the JPK module's contracts (Sage.PL.JPK.ApplicationLayer.Interface): JPK exports and
// their plug-ins, which the module only registers.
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
