using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Wpisy EDP w tabeli EDPEntries.
    /// </summary>
    public class EDPEntriesRepository : IEDPEntriesRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public EDPEntriesRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The subquery comes from the grid's selection and is run as given.
        /// </summary>
        public void Delete(string idSubquery)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            db.Database.ExecuteSqlRaw("DELETE FROM EDPEntries WHERE Id IN (" + idSubquery + ")");
        }
    }
}
