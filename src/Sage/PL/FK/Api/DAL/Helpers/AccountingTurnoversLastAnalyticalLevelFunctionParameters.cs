/*
 * Parameters class with an empty body; it only names its interface.
 */
using Sage.PL.FK.Api.Interfaces;

namespace Sage.PL.FK.Api.DAL.Helpers
{
    public class AccountingTurnoversLastAnalyticalLevelFunctionParameters : IAccountingTurnoversLastAnalyticalLevelFunctionParameters
    {
    }
}
