using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Zapisy kartoteki zapisów na kontach wybrane warunkiem WHERE siatki (wykonywanym tak, jak
    /// go podano).
    /// </summary>
    public class AccountingRecordsCardIndexRepository : IAccountingRecordsCardIndexRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public AccountingRecordsCardIndexRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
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
