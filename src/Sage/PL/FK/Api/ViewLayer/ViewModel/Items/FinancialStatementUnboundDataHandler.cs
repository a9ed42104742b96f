/*
 * Implements IFinancialStatementUnboundDataHandler; the class body declares no members.
 */
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel.Items
{
    public class FinancialStatementUnboundDataHandler : IFinancialStatementUnboundDataHandler
    {
    }
}
