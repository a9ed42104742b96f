/*
 * Declares one call that shows a window for financial statement parameters and returns a bool.
 */
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IFinancialStatementParametersUIService
    {
        bool ShowParametersWindow(FinancialStatementsParameters parameters);
    }
}
