using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.DTO;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.DTO;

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

        public DbSet<NotesDTO> Notes { get; set; }

        public DbSet<AccountMarkersRPDDTO> AccountsMarkersRPD { get; set; }

        public DbSet<AccountMarkersExtDTO> AccountsMarkersExt { get; set; }

        public DbSet<AccountJpkMarkerDTO> JpkMarkers { get; set; }

        public DbSet<RPDMainPositionDTO> RPDMainPositions { get; set; }

        public DbSet<AccountingRecord> AccountingRecords { get; set; }

        public DbSet<Feature> Features { get; set; }

        public DbSet<AccountingRecordFeature> AccountingRecordFeatures { get; set; }

        public DbSet<NonTaxAccountsParamsSettings> NonTaxAccountsParamsSettings { get; set; }

        public DbSet<EDPEntry> EDPEntries { get; set; }

        public DbSet<Declaration> Declarations { get; set; }

        public DbSet<AccountMarkersDTO> AccountsMarkers { get; set; }

        public DbSet<OSSDocument> OSSDocuments { get; set; }

        public DbSet<OSSDetailedDataDTO> OSSDetailedData { get; set; }

        public DbSet<ECBCurrencyRateDTO> ECBCurrencyRates { get; set; }

        public DbSet<KsefReconciliationTemplateDTO> KsefReconciliationTemplates { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite(_connectionString);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<NotesDTO>().HasKey(n => n.id);
        }
    }
}
