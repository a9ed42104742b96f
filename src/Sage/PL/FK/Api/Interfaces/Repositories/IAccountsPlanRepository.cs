using Sage.PL.FK.Api.DAL.Entities;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repository of the accounts plan.
    /// </summary>
    public interface IAccountsPlanRepository
    {
        AccountsPlanEntry GetByYearAndAccountString(int yearId, string account);
    }
}
