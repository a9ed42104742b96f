/*
 * Implements IJpkReportToExcelExportServicePlugin while declaring no members of its own.
 */
using Sage.PL.JPK.ApplicationLayer.Interface;

namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.JPK
{
    public class JpkKrPdReportToExcelExportServicePlugin : IJpkReportToExcelExportServicePlugin
    {
    }
}
