using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.App.Interfaces;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repository of the accounting records list: its SQL function parameters, and the records
    /// the grid's WHERE fragment selects (run as given).
    /// </summary>
    public class AccountingRecordsCardIndexRepository : IAccountingRecordsCardIndexRepository
    {
        private readonly IAccountingRecordsCardIndexFilterManager _filterManager;
        private readonly IConnectionStringProvider _connectionStringProvider;

        public AccountingRecordsCardIndexRepository(IAccountingRecordsCardIndexFilterManager filterManager, IConnectionStringProvider connectionStringProvider)
        {
            _filterManager = filterManager;
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The SQL function parameters from the parameters kept for the owner's list.
        /// </summary>
        public IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement owner)
        {
            return _filterManager.GetSqlFunctionParameters(owner);
        }

        public IEnumerable<long> ReadSettlementIdsFor(AccountingRecordsCardIndexRepositoryRequest request)
        {
            var sql = "SELECT * FROM AccountingRecords WHERE " + request.Subquery;
            using var db = new FKDbContext(_connectionStringProvider);
            return db.AccountingRecords.FromSqlRaw(sql)
                .Select(r => r.Id)
                .ToList();
        }
    }
}
