namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Parametry sprawozdania finansowego.
    /// </summary>
    public class FinancialStatementsParameters
    {
    }
}
