/*
 * Empty implementation of IPdfReportLayout; it declares no members itself.
 */
using Sage.PL.FK.Api.ViewLayer.Interfaces.Reports;

namespace Sage.PL.FK.Api.ViewLayer.Reports
{
    public class PdfReportLayout : IPdfReportLayout
    {
    }
}
