/*
 * Holds the financial statement parameters for the window. SetParameters stores the given object
 * itself, and Parameters stays null until it is called.
 */
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Parametry sprawozdania finansowego edytowane w oknie.
    /// </summary>
    public class FinancialStatementsParametersViewModel
    {
        public FinancialStatementsParameters Parameters { get; private set; }

        public void SetParameters(FinancialStatementsParameters parameters)
        {
            Parameters = parameters;
        }
    }
}
