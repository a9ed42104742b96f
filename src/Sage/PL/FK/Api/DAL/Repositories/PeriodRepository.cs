using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Lata obrachunkowe w tabeli AccountingYears.
    /// </summary>
    public class PeriodRepository : IPeriodRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public PeriodRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// A year is made of whole months, so it holds the month when it holds the month's first
        /// day.
        /// </summary>
        public AccountingYearDTO ReadYearForTerm(int year, int month)
        {
            var term = new DateTime(year, month, 1);
            using var db = new FKDbContext(_connectionStringProvider);
            return db.AccountingYears.AsNoTracking().FirstOrDefault(y => y.DateFrom <= term && y.DateTo >= term);
        }
    }
}
