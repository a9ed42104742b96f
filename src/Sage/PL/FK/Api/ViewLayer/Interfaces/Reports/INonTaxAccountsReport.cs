/*
 * Declares a memberless generic interface; no member uses its type parameter, so it only marks
 * types.
 */
namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Reports
{
    public interface INonTaxAccountsReport<T>
    {
    }
}
