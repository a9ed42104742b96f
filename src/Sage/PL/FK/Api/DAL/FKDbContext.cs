using Microsoft.EntityFrameworkCore;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.Database.Interfaces;

namespace Sage.PL.FK.Api.DAL
{
    /// <summary>
    /// Baza danych modułu: SQLite pod połączeniem podanym przez hosta.
    /// </summary>
    public class FKDbContext : DbContext
    {
        private readonly string _connectionString;

        public FKDbContext(IConnectionStringProvider connectionStringProvider)
        {
            _connectionString = connectionStringProvider.GetConnectionString();
        }

        public DbSet<AccountsPlanEntry> AccountsPlan { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(_connectionString);
        }
    }
}
