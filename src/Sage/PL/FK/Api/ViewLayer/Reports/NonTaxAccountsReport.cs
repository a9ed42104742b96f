/*
 * Empty INonTaxAccountsReport implementation closed over NonTaxAccountsParamsViewModel; it
 * declares no members itself.
 */
using Sage.PL.FK.Api.ViewLayer.Interfaces.Reports;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Reports
{
    public class NonTaxAccountsReport : INonTaxAccountsReport<NonTaxAccountsParamsViewModel>
    {
    }
}
