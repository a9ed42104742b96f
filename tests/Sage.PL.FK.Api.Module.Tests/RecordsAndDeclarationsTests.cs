/*
 * Tests the accounting records card index repository and the period, document and EDP entries
 * repositories against rows seeded in the test host. Each test gets a fresh host, with the three
 * repositories registered and years 2023 (id 4) and 2024 (id 5) seeded with balances and two
 * records. Dispose releases the host. RecordsParameters builds list parameters from turnovers
 * parameters for an owner's unique id. ReadIds reads record ids for a subquery and owner, sorted.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class RecordsAndDeclarationsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from its own host and
        /// seeded rows.
        /// </summary>
        private readonly TestHost _host = new TestHost();

        /// <summary>
        /// Default owner of the records list; the BO/OR components filled for it are stored under
        /// Uid 'zapisy-1'.
        /// </summary>
        private readonly Owner _records = new Owner { UniqueId = "zapisy-1" };

        /// <summary>
        /// The registrations the module makes for these types, over the host's stand-ins.
        /// </summary>
        public RecordsAndDeclarationsTests()
        {
            _host.Container.RegisterType<IPeriodRepository, PeriodRepository>();
            _host.Container.RegisterType<IDocumentRepository, DocumentRepository>();
            _host.Container.RegisterType<IEDPEntriesRepository, EDPEntriesRepository>();
            // Year 5 balances are 201-1 BO debit 100, 202 BO credit 50 with OR 10/20, and 300 OR
            // debit 7. Year 4 has only 201-1 BO debit 1.
            _host.Add(
                new AccountingYearDTO { Id = 4, Name = "2023", DateFrom = new DateTime(2023, 1, 1), DateTo = new DateTime(2023, 12, 31) },
                new AccountingYearDTO { Id = 5, Name = "2024", DateFrom = new DateTime(2024, 1, 1), DateTo = new DateTime(2024, 12, 31) },
                new AccountBOOR { YearId = 4, Account = "201-1", BODebit = 1 },
                new AccountBOOR { YearId = 5, Account = "201-1", BODebit = 100 },
                new AccountBOOR { YearId = 5, Account = "202", BOCredit = 50, ORDebit = 10, ORCredit = 20 },
                new AccountBOOR { YearId = 5, Account = "300", ORDebit = 7 },
                new AccountingRecord { Id = 1, YearId = 5, OperationDate = new DateTime(2024, 2, 10), Account = "201-1", DebitAmount = 5 },
                new AccountingRecord { Id = 2, YearId = 5, OperationDate = new DateTime(2024, 3, 31), Account = "300", CreditAmount = 5 });
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        private IAccountingRecordsCardIndexRepository Repository => _host.Container.Resolve<IAccountingRecordsCardIndexRepository>();

        /// <summary>
        /// Records parameters for the list, made from turnovers parameters as the drill-down from
        /// the turnovers does.
        /// </summary>
        private XDocument RecordsParameters(string account, DateTime periodFrom, DateTime periodTo, IUniqueElement list = null)
        {
            var turnovers = new XDocument(new XElement("AccountingTurnoverParameters",
                new XElement("Account", account), new XElement("PeriodFrom", periodFrom), new XElement("PeriodTo", periodTo),
                new XElement("Buffer", false), new XElement("YearEndTransfer", true)));
            // Falls back to the default owner when no list is given.
            return _host.Container.Resolve<IAccountingRecordsCardIndexFilterManager>().CreateParametersFromTurnoversFor(list ?? _records, turnovers);
        }

        private long[] ReadIds(string subquery, IUniqueElement owner)
        {
            // Sorted so tests can compare against a fixed array whatever order the repository
            // returns.
            return Repository.ReadIdsFor(new AccountingRecordsCardIndexRepositoryRequest { Subquery = subquery, RequestOwner = owner })
                .OrderBy(i => i).ToArray();
        }

        [Fact]
        public void Records_ReadIds_TakeOnlyTheOwnersBOORRows_AndAllRowsWithoutAFragment()
        {
            // Fills the default owner over all of 2024: 201-1 BO, 202 BO, 202 OR and 300 OR are
            // non-zero, giving four components with ids -1 to -4.
            Repository.FillAccountingRecordsBOORComponentsBO(RecordsParameters("", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31)));

            // With a real subquery, both the null owner and an owner with no components get only
            // records 1 and 2.
            Assert.Equal(new[] { 1L, 2L }, ReadIds("Id <> 0", null));
            Assert.Equal(new[] { 1L, 2L }, ReadIds("Id <> 0", new Owner { UniqueId = "zapisy-2" }));
            // A blank subquery returns everything the owner sees: its four negative-id components
            // plus both records.
            Assert.Equal(new[] { -4L, -3L, -2L, -1L, 1L, 2L }, ReadIds(" ", _records));
        }

        [Fact]
        public void Records_UpdateSettings_IsFalse_WhenNothingChanged_OrWithoutUid()
        {
            var parameters = RecordsParameters("201*", new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));
            Assert.True(Repository.UpdateAccountingRecordParametersSettings(parameters));
            // The same parameters saved a second time return false because nothing changed.
            Assert.False(Repository.UpdateAccountingRecordParametersSettings(parameters));

            parameters.Root.Element("Buffer").Value = "true";
            Assert.True(Repository.UpdateAccountingRecordParametersSettings(parameters));
            // Changing Buffer updates the existing settings row instead of adding one.
            Assert.True(Assert.Single(_host.Rows<AccountingRecordParametersSettings>()).Buffer);

            parameters.Root.Element("Uid").Value = string.Empty;
            // With an empty Uid the update returns false and no second settings row appears.
            Assert.False(Repository.UpdateAccountingRecordParametersSettings(parameters));
            Assert.Single(_host.Rows<AccountingRecordParametersSettings>());
        }

        [Fact]
        public void Records_FillBOOR_GivesTheListTheNonZeroRowsOfTheMaskedAccounts_InTheYearsBeginningInThePeriod_ReplacingOnlyItsOwn()
        {
            var other = new Owner { UniqueId = "zapisy-2" };
            // The other owner gets four rows for 2024. The default owner gets five for 2023 and
            // 2024, so the fill below must replace only the default owner's rows.
            Repository.FillAccountingRecordsBOORComponentsBO(RecordsParameters("", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), other));
            Repository.FillAccountingRecordsBOORComponentsBO(RecordsParameters("", new DateTime(2023, 1, 1), new DateTime(2024, 12, 31)));

            // In mask '2?2; 300', '?' matches one character, so 2?2 takes 202 but not 201-1, and
            // the semicolon adds 300. The period lies in year 5, so only year 5's rows are taken.
            Repository.FillAccountingRecordsBOORComponentsBO(RecordsParameters("2?2; 300", new DateTime(2024, 1, 15), new DateTime(2024, 3, 10)));

            var rows = _host.Rows<AccountingRecordBOORComponent>().Where(c => c.Uid == "zapisy-1").OrderByDescending(c => c.Id)
                .Select(c => (c.Id, c.YearId, c.Account, c.Document, c.DebitAmount, c.CreditAmount));
            // 202 gives two rows: BO with only its credit of 50, and OR with 10 and 20. 300 gives
            // only an OR row, since its BO is zero. Ids run down from -1 in that order.
            Assert.Equal(new[] { (-1L, (short)5, "202", "BO", 0m, 50m), (-2L, (short)5, "202", "OR", 10m, 20m), (-3L, (short)5, "300", "OR", 7m, 0m) }, rows);
            // The other owner's four rows from the 2024 fill are untouched.
            Assert.Equal(4, ReadIds("Id < 0", other).Length);
        }

        [Fact]
        public void Period_ReadYearForTerm_GivesTheYearHoldingTheMonth_OrNull()
        {
            // A year running from July 2025 to June 2026 checks a year not aligned with the
            // calendar.
            _host.Add(
                new AccountingYearDTO { Id = 7, Name = "2025/2026", DateFrom = new DateTime(2025, 7, 1), DateTo = new DateTime(2026, 6, 30) });
            var periods = _host.Container.Resolve<IPeriodRepository>();

            Assert.Equal("2024", periods.ReadYearForTerm(2024, 12).Name);
            Assert.Equal("2025/2026", periods.ReadYearForTerm(2026, 6).Name);
            // June 2025 falls after year 5 ends and before year 7 begins, so no year holds it.
            Assert.Null(periods.ReadYearForTerm(2025, 6));
        }

        [Fact]
        public void EDPEntries_Delete_RemovesTheEntriesTheSubquerySelects()
        {
            _host.Add(
                new EDPEntry { Id = 1, AccountingRecordId = 1, Category = "A" },
                new EDPEntry { Id = 2, AccountingRecordId = 2, Category = "B" },
                new EDPEntry { Id = 3, AccountingRecordId = 2, Category = "A" });

            // The subquery selects ids 1 and 3 (category A), leaving only 2.
            _host.Container.Resolve<IEDPEntriesRepository>().Delete("SELECT Id FROM EDPEntries WHERE Category = 'A'");

            Assert.Equal(new[] { 2 }, _host.Rows<EDPEntry>().Select(e => e.Id));
        }

        [Fact]
        public void Documents_ReadByKsefGuid_GivesTheBookedDocument_OrNull()
        {
            var ksefGuid = Guid.NewGuid();
            _host.Add(
                new DocumentDTO { Id = 7, YearId = 5, Source = 1, KsefGuid = ksefGuid },
                new DocumentDTO { Id = 8, YearId = 5, Source = 0 });
            var documents = _host.Container.Resolve<IDocumentRepository>();

            var document = documents.ReadDocumentByKsefGuid(ksefGuid);

            Assert.Equal((7, (short)5, (short)1), (document.Id, document.YearId, document.Source));
            // Only document 7 carries the Ksef guid; an unknown guid gives null.
            Assert.Null(documents.ReadDocumentByKsefGuid(Guid.NewGuid()));
        }

        private class Owner : IUniqueElement
        {
            public string UniqueId { get; set; }
        }
    }
}
