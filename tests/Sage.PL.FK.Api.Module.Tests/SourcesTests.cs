/*
 * Checks, through a Unity container wired the way the host and the module wire it, how each
 * card-index queryable source builds its query: which table it asks the dynamic data repository
 * for, which parameters it passes, and when it raises QueryChanged. The constructor registers
 * shared instances for the host services and types for the module's sources, repositories and
 * filter managers. Each test calls Describe to give the navigator a grid description and the
 * repository rows for one table. It then resolves and initializes a source with Open or OpenUnique
 * and asserts on the rows returned and on what the repository recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class SourcesTests
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test gets its own
        /// container, repository and navigator, and no state carries from one test to the next.
        /// </summary>
        private readonly UnityContainer _container = new UnityContainer();
        /// <summary>
        /// The same object is registered as IDynamicDataRepository, so the asserts read back
        /// DataClassName, DataSchemaName and Parameters as the source under test left them.
        /// </summary>
        private readonly DynamicDataRepository _dynamicData = new DynamicDataRepository();
        /// <summary>
        /// Describe fills this with one grid description per view name; the asserts expect the
        /// source's schema and table to match what was put here.
        /// </summary>
        private readonly ColumnDescriptionNavigator _navigator = new ColumnDescriptionNavigator();
        private readonly DateProvider _dateProvider = new DateProvider();

        /// <summary>
        /// Types registered without a lifetime manager are built anew on each Resolve. Those with
        /// ContainerControlledLifetimeManager are container singletons, so a filter manager a test
        /// resolves is the same instance every other resolution from this container gets.
        /// </summary>
        public SourcesTests()
        {
            // The host's part.
            _container.RegisterInstance<IDynamicDataRepository>(_dynamicData);
            _container.RegisterInstance<IColumnDescriptionNavigator>(_navigator);
            _container.RegisterInstance<ICardIndexFeaturesSwitch>(new FeaturesSwitch());
            _container.RegisterInstance<IDateProvider>(_dateProvider);
            // The default connection string is null; the opening-turnovers test registers a real
            // one before resolving its source, and in Unity that later registration replaces this
            // one.
            _container.RegisterInstance<IConnectionStringProvider>(new ConnectionStringProvider(null));

            // As the module registers the sources and what they use.
            _container.RegisterType<IUniqueQueryableSource<AccountingRecordsCardIndexDTO>, AccountingRecordsCardIndexQueryableSource>();
            _container.RegisterType<IAccountingRecordsCardIndexRepository, AccountingRecordsCardIndexRepository>();
            _container.RegisterType<IAccountingRecordsCardIndexFilterManager, AccountingRecordsCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IUniqueQueryableSource<AccountingTurnoversCardIndexDTO>, AccountingTurnoversCardIndexQueryableSource>();
            _container.RegisterType<IAccountingTurnoversCardIndexFilterManager, AccountingTurnoversCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IUniqueQueryableSource<AccountingTurnoversPerMonthCardIndexDTO>, AccountingTurnoversPerMonthCardIndexQueryableSource>();
            _container.RegisterType<IAccountingTurnoversPerMonthCardIndexFilterManager, AccountingTurnoversPerMonthCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IUniqueQueryableSource<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>, AccountingTurnoversLastAnalyticalLevelCardIndexQueryableSource>();
            // Unlike the other repositories, this one is a container singleton, so every
            // resolution shares one instance.
            _container.RegisterType<IAccountingTurnoversLastAnalyticalLevelCardIndexRepository, AccountingTurnoversLastAnalyticalLevelCardIndexRepository>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager, AccountingTurnoversLastAnalyticalLevelFilterManager>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ICardIndexQueryableSource<AccountsCorrespondenceCardIndexDTO>, AccountsCorrespondenceCardIndexQueryableSource>();
            _container.RegisterType<IAccountsCorrespondenceCardIndexRepository, AccountsCorrespondenceCardIndexRepository>();
            _container.RegisterType<ICardIndexQueryableSource<DocumentsWithoutSettlementCardIndexDTO>, DocumentsWithoutSettlementCardIndexQueryableSource>();
            _container.RegisterType<IDocumentsWithoutSettlementCardIndexRepository, DocumentsWithoutSettlementCardIndexRepository>();
            _container.RegisterType<ICardIndexQueryableSource<DeclarationsCardIndexDTO>, DeclarationsCardIndexQueryableSource>();
            _container.RegisterType<ICardIndexQueryableSource<EDPEntryCardIndexDTO>, EDPEntriesQueryableSource>();
            _container.RegisterType<ICardIndexQueryableSource<OpeningTurnoversCardIndexDTO>, OpeningTurnoversCardIndexQueryableSource>();
            _container.RegisterType<IOpeningTurnoversCardIndexRepository, OpeningTurnoversCardIndexRepository>();
            _container.RegisterType<IAccountsPlanRepository, AccountsPlanRepository>();
        }

        [Fact]
        public void AccountingRecords_GiveNoQueryWithoutAccount_ElseQueryTheirTableWithTheListParameters()
        {
            var rows = Describe("AccountingRecordsCardIndexView", "fk.ZapisyNaKontach", new AccountingRecordsCardIndexDTO { Id = 1 });
            var source = OpenUnique<AccountingRecordsCardIndexDTO>();

            // Before a UniqueId and parameters exist, the source is expected to offer no query at
            // all (null), not an empty one.
            Assert.Null(source.Query);

            // The id is set first; the parameters are then stored for this source through the
            // singleton filter manager.
            source.UniqueId = "zapisy-1";
            _container.Resolve<IAccountingRecordsCardIndexFilterManager>().SetParametersFor(source,
                new XElement("AccountingRecordParameters", new XElement("Account", "201"), new XElement("Buffer", "true")).ToString());

            Assert.Equal(rows, source.Query.Cast<AccountingRecordsCardIndexDTO>());
            Assert.Equal("ZapisyNaKontach", _dynamicData.DataClassName);
            Assert.Equal("fk", _dynamicData.DataSchemaName);
            Assert.Equal("201", _dynamicData.Parameters["Account"]);
            Assert.Equal(true, _dynamicData.Parameters["Buffer"]);
            // AmountFrom is absent from the XML, so the decimal default zero is expected to reach
            // the repository.
            Assert.Equal(0m, _dynamicData.Parameters["AmountFrom"]);
        }

        [Fact]
        public void AccountingTurnovers_RecomputeParametersBeforeRaisingQueryChanged_OnFilterChange()
        {
            // CreateParametersFor gives the source default parameters, so Query returns the one
            // described row; the handler then captures the Account parameter at the moment
            // QueryChanged fires.
            Describe("AccountingTurnoversCardIndexView", "fk.ObrotyNaKontach", new AccountingTurnoversCardIndexDTO { Account = "300" });
            var source = OpenUnique<AccountingTurnoversCardIndexDTO>();
            source.UniqueId = "obroty-1";
            var filterManager = _container.Resolve<IAccountingTurnoversCardIndexFilterManager>();
            filterManager.CreateParametersFor(source);
            Assert.Single(source.Query.Cast<AccountingTurnoversCardIndexDTO>());
            object accountWhenRaised = null;
            source.QueryChanged += (s, e) => accountWhenRaised = _dynamicData.Parameters["Account"];

            // Assigning FilterString raises QueryChanged, and the captured "300" shows that the
            // new parameters are expected to reach the repository before the event is raised.
            filterManager.SetParametersFor(source, new XElement("AccountingTurnoverParameters", new XElement("Account", "300")).ToString());
            source.FilterString = filterManager.CreateFilterStringFor(source);

            Assert.Equal("300", accountWhenRaised);
        }

        [Fact]
        public void AccountingTurnoversPerMonth_QueryTheAccountTheListWasOpenedFor()
        {
            var rows = Describe("AccountingTurnoversPerMonthCardIndexView", "fk.ObrotyMiesieczne", new AccountingTurnoversPerMonthCardIndexDTO { Period = "2024-03" });
            var source = OpenUnique<AccountingTurnoversPerMonthCardIndexDTO>();
            // The per-month list has no query until its UniqueId names parameters created for it.
            Assert.Null(source.Query);

            // CreateParametersFromTurnoversFor takes the turnovers list's parameters and one
            // account, and returns a document with a Uid element that links the source to them.
            // The expected Account is the passed "201-01", not the "2*" mask from the XML, while
            // Buffer is kept as true.
            var parameters = _container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>().CreateParametersFromTurnoversFor(null,
                new XDocument(new XElement("AccountingTurnoverParameters", new XElement("Account", "2*"), new XElement("Buffer", "true"))), "201-01");
            source.UniqueId = parameters.Root.Element("Uid").Value;

            Assert.Equal(rows, source.Query.Cast<AccountingTurnoversPerMonthCardIndexDTO>());
            Assert.Equal("201-01", _dynamicData.Parameters["Account"]);
            Assert.Equal(true, _dynamicData.Parameters["Buffer"]);
        }

        [Fact]
        public void AccountingTurnoversLastAnalyticalLevel_GiveNoRowsWithoutParameters_ElseQueryTheirTable()
        {
            var rows = Describe("AccountingTurnoversLastAnalyticalLevelCardIndexView", "fk.ObrotyOstatniPoziom", new AccountingTurnoversLastAnalyticalLevelCardIndexDTO { Account = "201-01" });
            var source = OpenUnique<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>();
            source.UniqueId = "ostatni-1";

            // With a UniqueId but no parameters, the source is expected to yield an empty sequence
            // without asking the repository, so DataClassName stays null.
            Assert.Empty(source.Query.Cast<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>());
            Assert.Null(_dynamicData.DataClassName);

            _container.Resolve<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager>().CreateParametersFor(source);

            Assert.Equal(rows, source.Query.Cast<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>());
            Assert.Equal("ObrotyOstatniPoziom", _dynamicData.DataClassName);
            // PeriodFrom is expected to default to January 1 of the current year.
            Assert.Equal(new DateTime(DateTime.Today.Year, 1, 1), _dynamicData.Parameters["PeriodFrom"]);
        }

        [Fact]
        public void AccountsCorrespondence_QueryOnlyWithParameters_AndExportWithTheSameAsDbParameters()
        {
            var rows = Describe("AccountsCorrespondenceCardIndexView", "fk.KorespondencjaKont",
                new AccountsCorrespondenceCardIndexDTO { DocumentId = 7 }, new AccountsCorrespondenceCardIndexDTO { DocumentId = 9 });
            var source = Open<AccountsCorrespondenceCardIndexDTO>();
            var raised = 0;
            source.QueryChanged += (s, e) => raised++;

            // Before SetParams the query is empty and the repository is never asked for a table.
            Assert.Empty(source.Query.Cast<AccountsCorrespondenceCardIndexDTO>());
            Assert.Null(_dynamicData.DataClassName);

            source.SetParams(new Dictionary<string, object>
            {
                { "Parameters", new AccountsCorrespondenceParameters { Account = "201", PeriodFrom = new DateTime(2024, 1, 1), PeriodTo = new DateTime(2024, 3, 31) } }
            });

            // One SetParams call with a "Parameters" entry of type
            // AccountsCorrespondenceParameters raises QueryChanged exactly once.
            Assert.Equal(1, raised);
            Assert.Equal(rows, source.Query.Cast<AccountsCorrespondenceCardIndexDTO>());
            Assert.Equal("201", _dynamicData.Parameters["Account"]);

            // The rows have DocumentId 7 and 9, so the filter "[DocumentId] > 7" leaves the single
            // row 9. The export is expected to pass the same values as database parameters with an
            // "@" prefix, for example "@PeriodTo" equal to the PeriodTo set above.
            var table = source.GetDataTable(new[] { "DocumentId" }, "[DocumentId] > 7", null, null);

            Assert.Equal(9, Assert.Single(table.Rows.Cast<System.Data.DataRow>())["DocumentId"]);
            Assert.Equal(new DateTime(2024, 3, 31), _dynamicData.Parameters["@PeriodTo"]);
        }

        [Fact]
        public void Declarations_SwitchToTheirTableOnlyWhenTheFilterIsSetOrCleared()
        {
            var rows = Describe("DeclarationsCardIndexView", "fk.Deklaracje", new DeclarationsCardIndexDTO { Id = 3 });
            var source = Open<DeclarationsCardIndexDTO>();
            var raised = 0;
            source.QueryChanged += (s, e) => raised++;

            // The first filter switches the source to its table and raises QueryChanged; a second,
            // different filter is expected to raise nothing more.
            source.FilterString = "[Id] = 3";
            source.FilterString = "[Id] = 4";
            // DataClassName is overwritten before Query is read, and the described rows are still
            // expected back.
            _dynamicData.DataClassName = "Inna";

            Assert.Equal(1, raised);
            Assert.Equal(rows, source.Query.Cast<DeclarationsCardIndexDTO>());
            // Clearing the filter with null counts as another switch and raises QueryChanged a
            // second time.
            source.FilterString = null;
            Assert.Equal(2, raised);
        }

        [Theory]
        [InlineData("Dictionary", true)]
        [InlineData("SortedDictionary", false)]
        [InlineData("OtherType", false)]
        [InlineData("OtherKey", false)]
        public void DocumentsWithoutSettlement_TakeParametersOnlyFromADictionaryEntryOfTheRightType(string form, bool taken)
        {
            var rows = Describe("DocumentsWithoutSettlementCardIndexView", "fk.DokumentyBezRozrachunkow", new DocumentsWithoutSettlementCardIndexDTO { DocumentId = 5 });
            var source = Open<DocumentsWithoutSettlementCardIndexDTO>();
            var parameters = new DocumentsWithoutSettlementParameters { PeriodFrom = new DateTime(2024, 1, 1), PeriodTo = new DateTime(2024, 6, 30), WithBuffer = true };
            // Only a Dictionary that holds DocumentsWithoutSettlementParameters under the key
            // "Parameters" is expected to be taken. A SortedDictionary, another parameter type or
            // another key all leave the repository with no parameters, although the rows still
            // come back.
            IDictionary<string, object> dictParams = form switch
            {
                "Dictionary" => new Dictionary<string, object> { { "Parameters", parameters } },
                "SortedDictionary" => new SortedDictionary<string, object> { { "Parameters", parameters } },
                "OtherType" => new Dictionary<string, object> { { "Parameters", new AccountsCorrespondenceParameters() } },
                _ => new Dictionary<string, object> { { "Parametry", parameters } }
            };

            source.SetParams(dictParams);

            Assert.Equal(rows, source.Query.Cast<DocumentsWithoutSettlementCardIndexDTO>());
            // Taken parameters give three repository parameters, one for each property set above;
            // otherwise there are none.
            Assert.Equal(taken ? 3 : 0, _dynamicData.Parameters.Count);
            source.GetDataTable(new[] { "DocumentId" }, null, null, null);
            // The export is expected to pass WithBuffer as "@WithBuffer" only when the parameters
            // were taken.
            Assert.Equal(taken ? (object)true : null, _dynamicData.Parameters.TryGetValue("@WithBuffer", out var withBuffer) ? withBuffer : null);
        }

        [Fact]
        public void EDPEntries_SwitchToTheirTableOnlyWhenTheFilterIsSetOrCleared()
        {
            var rows = Describe("EdpEntriesCardIndexView", "fk.WpisyEDP", new EDPEntryCardIndexDTO { Id = 2 });
            var source = Open<EDPEntryCardIndexDTO>();
            var raised = 0;
            source.QueryChanged += (s, e) => raised++;

            // Only the first assignment is expected to raise QueryChanged; switching to an empty
            // string raises nothing further.
            source.FilterString = "[DocumentId] = 1";
            source.FilterString = string.Empty;
            _dynamicData.DataClassName = "Inna";

            Assert.Equal(1, raised);
            Assert.Equal(rows, source.Query.Cast<EDPEntryCardIndexDTO>());
        }

        [Fact]
        public void OpeningTurnovers_AddASubtotalForEachSyntheticAccountWithoutOne_NamedFromTheCurrentYearPlan()
        {
            // The accounts plan is read from a temporary database file with a unique name, which
            // the finally block deletes.
            var database = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            try
            {
                var connection = new ConnectionStringProvider($"Data Source={database};Pooling=False");
                using (var db = new FKDbContext(connection))
                {
                    db.Database.EnsureCreated();
                    // Year 0 names account 201, and year 1 names 201 and 202. DateProvider returns
                    // year 0, so 201 takes its year-0 name and 202, which has no year-0 entry, is
                    // expected to get an empty name.
                    db.AccountsPlan.AddRange(
                        new AccountsPlanEntry { rokId = 0, konto = "201", nazwa = "Rozrachunki z odbiorcami" },
                        new AccountsPlanEntry { rokId = 1, konto = "201", nazwa = "Rok następny" },
                        new AccountsPlanEntry { rokId = 1, konto = "202", nazwa = "Rok następny" });
                    db.SaveChanges();
                }

                _container.RegisterInstance<IConnectionStringProvider>(connection);
                // Accounts 201 and 202 have analytical rows but no synthetic row, 300 already has
                // its synthetic row, and 400 has no analytical part, so only 201 and 202 should
                // gain subtotals.
                Describe("OpeningTurnoversCardIndexView", "fk.ObrotyRozpoczecia",
                    new OpeningTurnoversCardIndexDTO { Id = 5, Account = "201-01", IsBalanceAccount = true, Debit = 100m, Credit = 10m },
                    new OpeningTurnoversCardIndexDTO { Id = -2, Account = "201-02", IsBalanceAccount = false, Debit = 50m },
                    new OpeningTurnoversCardIndexDTO { Id = 9, Account = "202-01", IsBalanceAccount = true, Credit = 7m },
                    new OpeningTurnoversCardIndexDTO { Id = 3, Account = "300-01", Debit = 1m },
                    new OpeningTurnoversCardIndexDTO { Id = 4, Account = "300", IsSyntheticAccount = true, Debit = 1m },
                    new OpeningTurnoversCardIndexDTO { Id = 6, Account = "400", Debit = 8m });
                var source = _container.Resolve<ICardIndexQueryableSource<OpeningTurnoversCardIndexDTO>>();

                var rows = source.Query.Cast<OpeningTurnoversCardIndexDTO>().ToList();

                // YearId comes from DateProvider.GetCurrentYearId and is typed short.
                Assert.Equal((short)0, _dynamicData.Parameters["YearId"]);
                // The six described rows plus two subtotals give 8, and the subtotals come last,
                // 201 before 202.
                Assert.Equal(8, rows.Count);
                var subtotal201 = rows[6];
                // Subtotal 201 sums its two rows: Debit 100 + 50 = 150 and Credit 10. Here one
                // balance row and one non-balance row give false, and its Id, -3, is one below the
                // smallest existing Id, -2.
                Assert.Equal((-3, "201", true, false, "Rozrachunki z odbiorcami", 150m, 10m),
                    (subtotal201.Id, subtotal201.Account, subtotal201.IsSyntheticAccount, subtotal201.IsBalanceAccount, subtotal201.AccountName, subtotal201.Debit, subtotal201.Credit));
                var subtotal202 = rows[7];
                // Subtotal 202 takes the next Id, -4, and carries the Credit 7 and balance flag of
                // its one row. Its name is empty because the plan has no year-0 entry for 202.
                Assert.Equal((-4, "202", true, string.Empty, 7m), (subtotal202.Id, subtotal202.Account, subtotal202.IsBalanceAccount, subtotal202.AccountName, subtotal202.Credit));
            }
            finally
            {
                // This runs even when an assert fails, so no temporary file is left behind.
                File.Delete(database);
            }
        }

        /// <summary>
        /// Describes the view's table ("schema.table") and hands its rows to the data engine.
        /// </summary>
        private T[] Describe<T>(string viewName, string table, params T[] rows)
        {
            // This expects exactly one dot: without one, names[1] throws IndexOutOfRangeException.
            var names = table.Split('.');
            _navigator.SetGridDescription(viewName, new GridDescription { ShemaName = names[0], TableName = names[1] });
            // Rows are keyed by the bare table name, the same value the asserts later compare with
            // DataClassName.
            _dynamicData.SetRows(names[1], rows.ToList());
            return rows;
        }

        /// <summary>
        /// Resolves the list's source and initializes it, as the card-index grid does.
        /// </summary>
        private ICardIndexQueryableSource<T> Open<T>()
        {
            var source = _container.Resolve<ICardIndexQueryableSource<T>>();
            source.Initialize();
            return source;
        }

        /// <summary>
        /// This works like Open for sources registered under IUniqueQueryableSource; these still
        /// need a UniqueId before they return data.
        /// </summary>
        private IUniqueQueryableSource<T> OpenUnique<T>()
        {
            var source = _container.Resolve<IUniqueQueryableSource<T>>();
            source.Initialize();
            return source;
        }

        /// <summary>
        /// Reports the new card-index forms as available.
        /// </summary>
        private class FeaturesSwitch : ICardIndexFeaturesSwitch
        {
            public bool NewFormsCardIndexAvailable
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Fixes the current year id at 0, which matches the rokId of the first plan entry in the
        /// opening-turnovers test, and reports no posting date.
        /// </summary>
        private class DateProvider : IDateProvider
        {
            public short GetCurrentYearId()
            {
                return 0;
            }

            public DateTime? GetCurrentPostingDate()
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the string it was built with, which is null for the constructor's default
        /// registration.
        /// </summary>
        private class ConnectionStringProvider : IConnectionStringProvider
        {
            private readonly string _connectionString;

            public ConnectionStringProvider(string connectionString)
            {
                _connectionString = connectionString;
            }

            public string GetConnectionString()
            {
                return _connectionString;
            }
        }
    }
}
