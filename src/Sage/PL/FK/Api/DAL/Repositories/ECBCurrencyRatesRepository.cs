using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Kursy walut EBC.
    /// </summary>
    public class ECBCurrencyRatesRepository : IECBCurrencyRatesRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public ECBCurrencyRatesRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The rate of each currency for the quarter (1-4): the one published for its last day or,
        /// when none was published that day, for the next day of publication. A currency with no
        /// such rate is left out.
        /// </summary>
        public IEnumerable<ECBCurrencyRateDTO> ReadExchangeRates(short quarter, short year, IEnumerable<string> currencies)
        {
            var lastDay = new DateTime(year, quarter * 3, 1).AddMonths(1).AddDays(-1);
            var names = currencies.ToList();
            using var db = new FKDbContext(_connectionStringProvider);
            return db.ECBCurrencyRates.AsNoTracking()
                .Where(r => names.Contains(r.Currency) && r.Date >= lastDay)
                .ToList()
                .GroupBy(r => r.Currency)
                .Select(g => g.OrderBy(r => r.Date).First())
                .ToList();
        }
    }
}
