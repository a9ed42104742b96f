using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repository of the accounts plan.
    /// </summary>
    public class AccountsPlanRepository : IAccountsPlanRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public AccountsPlanRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The account of the given year's plan, or null when that year's plan has no such account.
        /// </summary>
        public AccountsPlanEntry GetByYearAndAccountString(int yearId, string account)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            return db.AccountsPlan.AsNoTracking().FirstOrDefault(x => x.rokId == yearId && x.konto == account);
        }
    }
}
