/*
 * Checks FK view models against seeded data. The turnovers tree runs on a hand-built Unity
 * container with in-memory dynamic data. The markers tree, the RPD view, the EDP entry editor,
 * financial statements and EDP export run through TestHost. The turnovers case first stores list
 * parameters in the filter manager and then reads the tree with that list's id, so both parameters
 * and grid filter apply. The other cases seed year 5 rows alongside year 4 rows, so only the
 * current year should appear.
 */
using System.Linq;
using System.Threading.Tasks;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.Module.Sources;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.FK.Api.ViewLayer.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class ViewsTests
    {
        [Fact]
        public void TurnoversTree_ReadsTheAccountsOfItsListThroughTheFilter_InOrder()
        {
            // A bare container registers just what the turnovers tree resolves.
            // DynamicDataRepository serves the seeded rows and records the parameters it receives.
            var container = new UnityContainer();
            var dynamicData = new DynamicDataRepository();
            var navigator = new ColumnDescriptionNavigator();
            container.RegisterInstance<IDynamicDataRepository>(dynamicData);
            container.RegisterInstance<IColumnDescriptionNavigator>(navigator);
            container.RegisterInstance<ICardIndexFeaturesSwitch>(new FeaturesSwitch());
            container.RegisterType<IUniqueQueryableSource<AccountingTurnoversCardIndexDTO>, AccountingTurnoversCardIndexQueryableSource>();
            // The filter manager is a container singleton, so the instance given the list's
            // parameters below is the one the tree view model later resolves. With a per-resolve
            // lifetime those parameters would not reach the read.
            container.RegisterType<IAccountingTurnoversCardIndexFilterManager, AccountingTurnoversCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAccountingTurnoversTreeViewModel, AccountingTurnoversTreeViewModel>();
            // The view name maps to fk.ObrotyNaKontach, the table under which the rows are seeded
            // next.
            navigator.SetGridDescription("AccountingTurnoversCardIndexView", new GridDescription { ShemaName = "fk", TableName = "ObrotyNaKontach" });
            dynamicData.SetRows("ObrotyNaKontach", new[] { "202", "300", "201-1" }.Select(a => new AccountingTurnoversCardIndexDTO { Account = a }).ToList());
            var list = new TurnoversList { UniqueId = "obroty-1" };
            // Parameters are stored under the list's UniqueId from a records-parameters document
            // with Account 2*.
            container.Resolve<IAccountingTurnoversCardIndexFilterManager>().CreateParametersFromRecordsFor(list,
                System.Xml.Linq.XDocument.Parse("<AccountingRecordParameters><Account>2*</Account></AccountingRecordParameters>"));

            // The grid filter keeps accounts starting with 20 and drops 300. Rows come back
            // ordered by account, so 201-1 precedes 202.
            var rows = container.Resolve<IAccountingTurnoversTreeViewModel>().ReadRows(list.UniqueId, "[Account] Like '20%'");

            Assert.Equal(new[] { "201-1", "202" }, rows.Select(r => r.Account));
            // The list's Account parameter reaches the data query unchanged as 2*.
            Assert.Equal("2*", dynamicData.Parameters["Account"]);
        }

        [Fact]
        public void AccountsMarkersTree_ReadsTheYearsAccountsWithTheirMarkers_AndTheWindowsDataFromTheJpkSettings()
        {
            using var host = new TestHost();
            // Year 5 has the settings, three plan entries and the markers for account 2. The year
            // 4 rows must be ignored: account 203 and marker C on 202.
            host.Add(
                new JpkKrPdSettings { YearId = 5, BalanceArrangement = 7, UnitType = "Inna" },
                new AccountsPlanEntry { id = 1, rokId = 5, konto = "201", nazwa = "Rozrachunki" },
                new AccountsPlanEntry { id = 2, rokId = 5, konto = "201-1", nazwa = "Odbiorcy" },
                new AccountsPlanEntry { id = 3, rokId = 5, konto = "202" },
                new AccountsPlanEntry { id = 4, rokId = 4, konto = "203" },
                new AccountMarkersDTO { YearId = 5, AccountId = 2, Account = "201-1", JpkMarkerKR1 = "A", JpkMarkerPD = "PD1_1", Note = "n" },
                new AccountMarkersDTO { YearId = 4, AccountId = 3, Account = "202", JpkMarkerKR1 = "C" },
                new AccountMarkersExtDTO { YearId = 5, AccountId = 2, Account = "201-1", JpkMarkerKR1 = "B" });
            var viewModel = host.Container.Resolve<AccountsMarkersTreeViewModel>();

            var rows = viewModel.ReadRows();

            // 201 is not last level because 201-1 sits under it. 202 shows null for both its name
            // and its KR1, because its only marker row belongs to year 4.
            Assert.Equal(new[] { ("201", "Rozrachunki", false, (string)null), ("201-1", "Odbiorcy", true, "A"), ("202", null, true, null) },
                rows.Select(r => (r.Account, r.AccountShortcut, r.LastLevel, r.JpkMarkerKR1)));
            // The extended marker B of the same account lands in JpkMarkerKR1Ext, separate from
            // the base KR1 value A.
            Assert.Equal(("PD1_1", "B", "n"), (rows[1].JpkMarkerPD, rows[1].JpkMarkerKR1Ext, rows[1].Note));
            // Window data come from year 5's JPK settings. The unset ProfitAndLossArrangementId
            // reads 0, and the show-only-assigned flag starts false.
            Assert.Equal(new object[] { 7, 0, "Inna", false }, new[] { "BalanceArrangementId", "ProfitAndLossArrangementId", "UnitType", "ShowOnlyAssignedPositions" }
                .Select(k => viewModel.Data[k]));

            // With the flag set, only 201-1 (the account with markers) remains, and Data mirrors
            // the new flag.
            viewModel.Parameters = new AccountsMarkersParameters { ShowOnlyAssignedPositions = new MetadataField<bool> { Value = true } };
            Assert.Equal("201-1", Assert.Single(viewModel.ReadRows()).Account);
            Assert.Equal(true, viewModel.Data["ShowOnlyAssignedPositions"]);
        }

        [Fact]
        public void RPD_CalculateAfterConfirmedParameters_SavesTheAmountsAndShowsThemRead_CancelLeavesAllAsItWas()
        {
            using var host = new TestHost();
            host.Add(
                new RPDMainPositionDTO { Symbol = "K_1", Description = "Przychody" },
                new AccountJpkMarkerDTO { Shortcut = "PD1_1", Description = "Przychody ze sprzedaży", MarkerType = JpkMarkerType.Tax },
                new AccountMarkersDTO { YearId = 5, AccountId = 1, Account = "700", JpkMarkerPD = "PD1_1" },
                new AccountingRecord { Id = 1, YearId = 5, Account = "700", DebitAmount = 10, CreditAmount = 110 });
            // The popup reads button when it is answered, so changing it below switches the
            // outcome of the next call.
            var button = MessageResult.Cancel;
            host.Popup.Answer = (args, presentation) => new PopupServiceResult
            {
                OperationResult = button,
                ResultData = "<AccountsMarkersRPDParameters><IncludeBufferData>true</IncludeBufferData></AccountsMarkersRPDParameters>",
            };
            var viewModel = host.Container.Resolve<AccountsMarkersRPDViewModel>();

            // Cancel stores nothing and leaves IncludeBuffer false, even though the popup's XML
            // says true.
            viewModel.ShowParametersAndCalculateAmounts();
            Assert.Empty(host.Rows<AccountMarkersRPDDTO>());
            Assert.False(viewModel.IncludeBuffer);

            button = MessageResult.OK;
            viewModel.ShowParametersAndCalculateAmounts();

            Assert.True(viewModel.IncludeBuffer);
            // The record on 700 balances to 10 - 110 = -100 under PD1_1, so K_1_1 and its main row
            // K_1 both read -100, in the view and in storage.
            Assert.Equal(new[] { ("K_1", (decimal?)-100), ("K_1_1", -100) }, viewModel.Rows.Select(r => (r.Symbol, r.FinalAmount)));
            Assert.Equal(new[] { ("K_1", (decimal?)-100), ("K_1_1", -100) },
                host.Rows<AccountMarkersRPDDTO>().OrderBy(r => r.Symbol).Select(r => (r.Symbol, r.FinalAmount)));
        }

        [Fact]
        public void EditEDPEntry_CreatesANewEntry_ThenUpdatesIt()
        {
            using var host = new TestHost();
            var viewModel = host.Container.Resolve<EditEDPEntryViewModel>();
            // An empty context means a new entry: Save inserts it, and the new id is then read
            // from viewModel.Context.
            viewModel.SetEDPContext(new EDPEntryCardIndexDTO(), null, null);
            viewModel.AccountingRecordId = 3;
            viewModel.Category = "Różnice kursowe";

            viewModel.Save();
            var edited = host.Container.Resolve<EditEDPEntryViewModel>();
            // A second view model opened with that id must load the saved values.
            edited.SetEDPContext(new EDPEntryCardIndexDTO { Id = viewModel.Context.Id }, null, null);
            Assert.Equal((3, "Różnice kursowe"), (edited.AccountingRecordId, edited.Category));
            edited.Category = "Inne";
            // Saving an existing id updates the same row, so a single entry remains with category
            // Inne.
            edited.Save();

            var entry = Assert.Single(host.Rows<EDPEntry>());
            Assert.Equal((viewModel.Context.Id, 3, "Inne"), (entry.Id, entry.AccountingRecordId, entry.Category));

            var row = new EDPEntryCardIndexDTO { Id = entry.Id, AccountingRecordId = 3, Category = "Inne" };
            var copy = row.Clone();
            // Clearing the clone's Id makes the copy save as a new entry. The final check reads
            // copy.Id, so Save writes the new id back into the object given to SetEDPContext.
            copy.Id = 0;
            var copied = host.Container.Resolve<EditEDPEntryViewModel>();
            copied.SetEDPContext(copy, null, null);
            Assert.Equal((3, "Inne"), (copied.AccountingRecordId, copied.Category));
            copied.Save();
            Assert.Equal(new[] { (entry.Id, 3, "Inne"), (copy.Id, 3, "Inne") },
                host.Rows<EDPEntry>().OrderBy(e => e.Id).Select(e => (e.Id, e.AccountingRecordId, e.Category)));
        }

        [Fact]
        public async Task FinancialStatements_RefreshSumsTheCurrentYearsRecordsByAccount()
        {
            using var host = new TestHost();
            // Year 5 records are summed per account; the year 4 debit of 1000 on 201 is left out.
            host.Add(
                new AccountingRecord { Id = 1, YearId = 5, Account = "201", DebitAmount = 100 },
                new AccountingRecord { Id = 2, YearId = 5, Account = "130", CreditAmount = 40 },
                new AccountingRecord { Id = 3, YearId = 5, Account = "201", CreditAmount = 30 },
                new AccountingRecord { Id = 4, YearId = 4, Account = "201", DebitAmount = 1000 });
            var viewModel = host.Container.Resolve<FinancialStatementsCardIndexViewModel>();

            await viewModel.RefreshDataAsync();

            Assert.False(viewModel.IsRefreshing);
            // Balance is debit minus credit: 130 gives 0 - 40 = -40 and 201 gives 100 - 30 = 70,
            // ordered by account.
            Assert.Equal(new[] { ("130", 0m, 40m, -40m), ("201", 100m, 30m, 70m) },
                viewModel.Rows.Select(r => (r.Account, r.DebitAmount, r.CreditAmount, r.Balance)));
        }

        [Fact]
        public void EDPExport_TakesTheEntriesOfTheCurrentYearsRecords_WithTheirDifference()
        {
            using var host = new TestHost();
            // Entries on records 1 and 2 belong to year 5. Record 3's entry is in year 4 and is
            // dropped.
            host.Add(
                new AccountingRecord { Id = 1, YearId = 5, Account = "751", CreditAmount = 12.5m },
                new AccountingRecord { Id = 2, YearId = 5, Account = "551", DebitAmount = 4 },
                new AccountingRecord { Id = 3, YearId = 4, Account = "751", CreditAmount = 99 },
                new EDPEntry { AccountingRecordId = 1, Category = "Przychody" },
                new EDPEntry { AccountingRecordId = 2, Category = "Koszty" },
                new EDPEntry { AccountingRecordId = 3, Category = "Przychody" });
            var service = (EDPEntriesExportUIService)host.Container.Resolve<EDPEntriesExportUIService>();

            // Difference is the entry record's debit minus its credit: 4 for 551 and -12.5 for
            // 751, ordered by account.
            Assert.Equal(new[] { ("551", "Koszty", 4m), ("751", "Przychody", -12.5m) },
                service.ReadExchangeRateDifferences().Select(d => (d.Account, d.Category, d.Difference)));
        }

        /// <summary>
        /// Reports the new forms card index as available to the turnovers tree.
        /// </summary>
        private class FeaturesSwitch : ICardIndexFeaturesSwitch
        {
            public bool NewFormsCardIndexAvailable
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Minimal list whose UniqueId keys the parameters held by the filter manager.
        /// </summary>
        private class TurnoversList : Sage.PL.App.Interfaces.IUniqueElement
        {
            public string UniqueId { get; set; }
        }
    }
}
