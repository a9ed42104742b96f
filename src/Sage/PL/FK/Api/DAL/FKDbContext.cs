/*
 * Entity Framework context over SQLite. The injected provider supplies the connection string once,
 * at construction. Interceptors are registered process-wide through the static AddInterceptor, and
 * each context takes in whichever ones are registered when it is configured. An interceptor added
 * later reaches only contexts configured after that. Entity and DTO sets are mapped by convention,
 * except for the keys that OnModelCreating sets.
 */
using System;
using System.Collections.Concurrent;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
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
        /// <summary>
        /// Static, so every context in the process shares it. Keyed by runtime type, so TryAdd
        /// drops a second instance of a type already present, and repeated Initialize calls add
        /// nothing.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, IInterceptor> _interceptors = new ConcurrentDictionary<Type, IInterceptor>();

        private readonly string _connectionString;

        public FKDbContext(IConnectionStringProvider connectionStringProvider)
        {
            // The context keeps this string for its whole life and does not ask the provider
            // again.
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

        public DbSet<AccountingYearDTO> AccountingYears { get; set; }

        public DbSet<DocumentDTO> Documents { get; set; }

        public DbSet<AccountingRecordParametersSettings> AccountingRecordParametersSettings { get; set; }

        public DbSet<AccountBOOR> AccountsBOOR { get; set; }

        public DbSet<AccountingRecordBOORComponent> AccountingRecordBOORComponents { get; set; }

        public DbSet<KsefReconciliationTemplateDTO> KsefReconciliationTemplates { get; set; }

        public DbSet<JpkKrPdSettings> JpkKrPdSettings { get; set; }

        public DbSet<DeclarationParametersSettings> DeclarationParametersSettings { get; set; }

        /// <summary>
        /// Installs an interceptor in every context created from now on; one of each type.
        /// </summary>
        public static void AddInterceptor(IInterceptor interceptor)
        {
            _interceptors.TryAdd(interceptor.GetType(), interceptor);
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Values is read at configuration time, so a context gets the interceptors registered
            // so far.
            optionsBuilder.UseSqlite(_connectionString).AddInterceptors(_interceptors.Values);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<NotesDTO>().HasKey(n => n.id);
            // One parameters row per list Uid, which lets the repository look it up with
            // Find(uid).
            modelBuilder.Entity<AccountingRecordParametersSettings>().HasKey(s => s.Uid);
            // Composite key: the negative ids of BO and OR rows restart at -1 for each list, so Id
            // alone repeats across Uids.
            modelBuilder.Entity<AccountingRecordBOORComponent>().HasKey(c => new { c.Uid, c.Id });
            modelBuilder.Entity<JpkKrPdSettings>().HasKey(s => s.YearId);
            // The caller supplies YearId; without ValueGeneratedNever, an int key would count as
            // store-generated on insert.
            modelBuilder.Entity<JpkKrPdSettings>().Property(s => s.YearId).ValueGeneratedNever();
        }
    }
}
