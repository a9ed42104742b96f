/*
 * Checks that whole-list commands, and the id read used for EDP, keep only records that pass both
 * the list's stored parameters and the grid filter. xUnit builds a new instance for each test and
 * disposes it afterwards, so each case gets a fresh TestHost. The constructor stores the list's
 * parameters without the buffer before any case runs.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module.UIServices;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    /// <summary>
    /// "Cechy", "Wstaw do EDP" and "Nadaj transakcje" on the whole list: the grid's filter picks from
    /// the records of the list the command came from, February and March 2024 without the buffer.
    /// </summary>
    public class WholeListOperationsTests : IDisposable
    {
        private const string GridFilter = "([Account] LIKE '20%')";

        private readonly TestHost _host = new TestHost();

        private readonly Owner _list = new Owner { UniqueId = "zapisy-1" };

        /// <summary>
        /// Only record 1 passes everything. Record 2 has source B, which only the buffer setting
        /// admits. Record 3 is in year 4 (2023), record 4 is dated 1 April after PeriodTo, and
        /// record 5 is on account 300. Record 1's date of 31 March shows that PeriodTo is
        /// inclusive.
        /// </summary>
        public WholeListOperationsTests()
        {
            _host.Add(
                new AccountingRecord { Id = 1, YearId = 5, OperationDate = new DateTime(2024, 3, 31), Source = "K", Account = "201" },
                new AccountingRecord { Id = 2, YearId = 5, OperationDate = new DateTime(2024, 2, 15), Source = "B", Account = "201" },
                new AccountingRecord { Id = 3, YearId = 4, OperationDate = new DateTime(2023, 2, 15), Source = "K", Account = "201" },
                new AccountingRecord { Id = 4, YearId = 5, OperationDate = new DateTime(2024, 4, 1), Source = "K", Account = "201" },
                new AccountingRecord { Id = 5, YearId = 5, OperationDate = new DateTime(2024, 2, 1), Source = "K", Account = "300" },
                new Feature { Id = 10 });
            SetListParameters(false);
        }

        public void Dispose()
        {
            _host.Dispose();
        }

        private IAccountingRecordsCardIndexRepository Repository => _host.Container.Resolve<IAccountingRecordsCardIndexRepository>();

        /// <summary>
        /// The list's parameters as its parameters popup leaves them.
        /// </summary>
        private void SetListParameters(bool buffer)
        {
            // Parameters are stored per list as XML naming the list's Uid. A later call replaces
            // them, which the buffer case relies on.
            _host.Container.Resolve<IAccountingRecordsCardIndexFilterManager>().SetParametersFor(_list, new XDocument(new XElement("AccountingRecordParameters",
                new XElement("Uid", _list.UniqueId), new XElement("Account", "20*"), new XElement("PeriodFrom", new DateTime(2024, 2, 1)),
                new XElement("PeriodTo", new DateTime(2024, 3, 31)), new XElement("Buffer", buffer))).ToString());
        }

        private AccountingRecordsOperationsUIService RecordsOperations(FkNavigator navigator)
        {
            return new AccountingRecordsOperationsUIService(navigator, Repository, _host.Container.Resolve<IAccountingRecordsCardIndexFilterManager>(),
                _host.Container.Resolve<IShowMessage>(), _host);
        }

        [Fact]
        public void Features_GoOnlyToTheListsRecords()
        {
            // With the list passed as owner, the filter matches only record 1 of the five.
            Assert.True(RecordsOperations(new FkNavigator { Features = new[] { 10 } }).ChangeFeaturesOnSelectedAccountingRecords(5, 1, false, _list, GridFilter));

            Assert.Equal(new[] { 1L }, _host.Rows<AccountingRecordFeature>().Select(f => f.AccountingRecordId));
        }

        [Fact]
        public void Transactions_AreSubmittedOnlyForTheListsRecords()
        {
            var navigator = new FkNavigator();

            Assert.True(RecordsOperations(navigator).SubmitTransactionsOnSelectedAccountingRecords(
                new AccountingRecordsCardIndexRepositoryRequest { Subquery = GridFilter, RequestOwner = _list }));

            // Only record 1's id reaches the navigator.
            Assert.Equal(new[] { 1L }, navigator.Submitted);
        }

        [Theory]
        [InlineData(false, new[] { 1L })]
        [InlineData(true, new[] { 1L, 2L })]
        public void EDPIds_AreThoseOfTheListsRecords_WithTheBufferOnlyWhenTheListTakesIt(bool buffer, long[] expected)
        {
            // Overrides the constructor's parameters; with the buffer on, record 2 (source B)
            // joins record 1.
            SetListParameters(buffer);

            var ids = Repository.ReadIdsFor(new AccountingRecordsCardIndexRepositoryRequest { Subquery = GridFilter, RequestOwner = _list });

            Assert.Equal(expected, ids.OrderBy(i => i));
        }

        private class Owner : IUniqueElement
        {
            public string UniqueId { get; set; }
        }
    }
}
