/*
 * Tests that the module's queryable sources and tree view models read their rows through the fake
 * dynamic data repository and grid descriptions held in the fields. Each test builds a TestHost
 * with those fakes and registers the concrete sources, repositories or view models it needs. It
 * then maps each grid view to a table with Describe before resolving and querying. The list filter
 * parameters set through a filter manager reach the data repository, which keeps them in its
 * Parameters for inspection.
 */
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class ListRowsTests
    {
        /// <summary>
        /// Both fakes are shared by every host of the test instance, so rows and descriptions set
        /// with Describe after CreateHost are still seen by the sources resolved from it.
        /// </summary>
        private readonly DynamicDataRepository _dynamicData = new DynamicDataRepository();
        private readonly ColumnDescriptionNavigator _navigator = new ColumnDescriptionNavigator();

        /// <summary>
        /// The host's data engine and grid descriptions in the test host's container.
        /// </summary>
        private TestHost CreateHost()
        {
            var host = new TestHost();
            host.Container.RegisterInstance<IDynamicDataRepository>(_dynamicData);
            host.Container.RegisterInstance<IColumnDescriptionNavigator>(_navigator);
            host.Container.RegisterInstance<ICardIndexFeaturesSwitch>(new FeaturesSwitch());
            return host;
        }

        /// <summary>
        /// Maps a view name to a table in schema "fk" and sets the rows that table returns.
        /// </summary>
        private void Describe<T>(string viewName, string table, params T[] rows)
        {
            _navigator.SetGridDescription(viewName, new GridDescription { ShemaName = "fk", TableName = table });
            _dynamicData.SetRows(table, rows.ToList());
        }

        [Fact]
        public void GridTables_ComeThroughTheSourcesQuery_WithTheSubtotalsItAddsAndTheParametersItAsksFor()
        {
            using var host = CreateHost();
            host.Container.RegisterType<ICardIndexQueryableSource<OpeningTurnoversCardIndexDTO>, OpeningTurnoversCardIndexQueryableSource>();
            host.Container.RegisterType<IOpeningTurnoversCardIndexRepository, OpeningTurnoversCardIndexRepository>();
            host.Container.RegisterType<IAccountsPlanRepository, AccountsPlanRepository>();
            host.Container.RegisterType<IUniqueQueryableSource<AccountingRecordsCardIndexDTO>, AccountingRecordsCardIndexQueryableSource>();
            Describe("OpeningTurnoversCardIndexView", "ObrotyRozpoczecia",
                new OpeningTurnoversCardIndexDTO { Id = 1, Account = "201-01", Debit = 100m },
                new OpeningTurnoversCardIndexDTO { Id = 2, Account = "201-02", Debit = 50m });
            Describe("AccountingRecordsCardIndexView", "ZapisyNaKontach", new AccountingRecordsCardIndexDTO { Id = 1, NumberKSeF = "KSeF-1" });
            var openingTurnovers = host.Container.Resolve<ICardIndexQueryableSource<OpeningTurnoversCardIndexDTO>>();
            openingTurnovers.Initialize();
            var records = host.Container.Resolve<IUniqueQueryableSource<AccountingRecordsCardIndexDTO>>();
            records.Initialize();

            // The rows 201-01 (100) and 201-02 (50) come back as one subtotal row for 201 with
            // Debit 150. That row passes "[Debit] > 100", which the 100 row alone would not, so
            // the filter is checked against the subtotal.
            var turnovers = openingTurnovers.GetDataTable(new[] { "Account", "Debit" }, "[Debit] > 100", null, null);

            Assert.Equal(("201", 150m), (turnovers.Rows[0].Field<string>("Account"), turnovers.Rows[0].Field<decimal>("Debit")));
            // Before the source has a UniqueId it has no parameters and returns no rows, even
            // though the table holds one.
            Assert.Empty(records.GetDataTable(null, null, null, null).Rows);

            // Parameters are stored under the list's id, so the source carries "zapisy-1" before
            // the filter manager receives them.
            records.UniqueId = "zapisy-1";
            host.Container.Resolve<IAccountingRecordsCardIndexFilterManager>().SetParametersFor(records,
                new XElement("AccountingRecordParameters", new XElement("Account", "201")).ToString());
            var recordsTable = records.GetDataTable(null, null, null, null);

            // With parameters stored, the one row comes back and the account from the XML reaches
            // the data repository as an argument.
            Assert.Equal("KSeF-1", Assert.Single(recordsTable.Rows.Cast<DataRow>()).Field<string>("NumberKSeF"));
            Assert.Equal("201", _dynamicData.Parameters["Account"]);
        }

        [Fact]
        public void TurnoversTree_RowsCarryTheTurnoversAndTheAccountTypeOfTheListsRows()
        {
            using var host = CreateHost();
            host.Container.RegisterType<IUniqueQueryableSource<AccountingTurnoversCardIndexDTO>, AccountingTurnoversCardIndexQueryableSource>();
            // A container-controlled lifetime gives every resolution in this container one filter
            // manager instance.
            host.Container.RegisterType<IAccountingTurnoversCardIndexFilterManager, AccountingTurnoversCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            host.Container.RegisterType<IAccountingTurnoversTreeViewModel, AccountingTurnoversTreeViewModel>();
            Describe("AccountingTurnoversCardIndexView", "ObrotyNaKontach",
                new AccountingTurnoversCardIndexDTO { Account = "202", AccountType = AccountType.CardIndex, DebitTurnover = 10m, CreditTurnover = 4m, Balance = 6m },
                new AccountingTurnoversCardIndexDTO { Account = "201", AccountType = AccountType.Dictionary, CreditTurnover = 3m, Balance = -3m });

            // Rows come back ordered by account, 201 before 202 although stored the other way. A
            // debit that was never set reads as 0, and the account type is copied into
            // IsDictionary.
            var rows = host.Container.Resolve<IAccountingTurnoversTreeViewModel>().ReadRows("obroty-1", null);

            Assert.Equal(new[] { ("201", 0m, 3m, -3m, AccountType.Dictionary), ("202", 10m, 4m, 6m, AccountType.CardIndex) },
                rows.Select(r => (r.Account, r.DebitTurnover, r.CreditTurnover, r.Balance, r.IsDictionary)));
        }

        [Fact]
        public void AccountsMarkersTree_MarksDictionariesFromTheAccountsTypes_AndTheirElementsFromTheParents()
        {
            using var host = CreateHost();
            // In this year-5 plan, 201-1 is a dictionary account and 202 a card-index account; all
            // others are plain.
            host.Add(
                new AccountsPlanEntry { id = 1, rokId = 5, konto = "201" },
                new AccountsPlanEntry { id = 2, rokId = 5, konto = "201-1", typ = AccountType.Dictionary },
                new AccountsPlanEntry { id = 3, rokId = 5, konto = "201-1-5" },
                new AccountsPlanEntry { id = 4, rokId = 5, konto = "201-1-5-2" },
                new AccountsPlanEntry { id = 5, rokId = 5, konto = "202", typ = AccountType.CardIndex },
                new AccountsPlanEntry { id = 6, rokId = 5, konto = "202-3" });

            var rows = host.Container.Resolve<AccountsMarkersTreeViewModel>().ReadRows();

            // Only direct children of a dictionary or card-index account count as its elements. So
            // 201-1-5 and 202-3 are marked, while 201-1-5-2, one level deeper, and the top account
            // 201 are not.
            Assert.Equal(new[]
                {
                    ("201", AccountType.Account, false), ("201-1", AccountType.Dictionary, false), ("201-1-5", AccountType.Account, true),
                    ("201-1-5-2", AccountType.Account, false), ("202", AccountType.CardIndex, false), ("202-3", AccountType.Account, true),
                },
                rows.OrderBy(r => r.Account).Select(r => (r.Account, r.IsDictionary, r.IsDictionaryElement)));
        }

        /// <summary>
        /// Answers true for NewFormsCardIndexAvailable on every call.
        /// </summary>
        private class FeaturesSwitch : ICardIndexFeaturesSwitch
        {
            public bool NewFormsCardIndexAvailable
            {
                get { return true; }
            }
        }
    }
}
