/*
 * Declares a memberless interface that can only mark a type, with nothing to implement.
 */
namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Reports
{
    public interface IPdfReportLayout
    {
    }
}
