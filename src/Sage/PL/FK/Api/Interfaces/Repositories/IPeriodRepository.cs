using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    public interface IPeriodRepository
    {
        /// <summary>
        /// Rok obrachunkowy, do którego należy miesiąc month roku year; null, gdy żaden.
        /// </summary>
        AccountingYearDTO ReadYearForTerm(int year, int month);
    }
}
