/*
 * Class implementing ICurrentFinancialYearProvider; its body declares no members.
 */
using Symfonia.Business.Cloud.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class FKCurrentFinancialYearProvider : ICurrentFinancialYearProvider
    {
    }
}
