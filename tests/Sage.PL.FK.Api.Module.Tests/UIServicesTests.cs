using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class UIServicesTests
    {
        private static AccountingRecordsOperationsUIService RecordsOperations(TestHost host, FkNavigator navigator)
        {
            return new AccountingRecordsOperationsUIService(navigator, host.Container.Resolve<IAccountingRecordsCardIndexRepository>(),
                host.Container.Resolve<IAccountingRecordsCardIndexFilterManager>(), host.Container.Resolve<IShowMessage>(), host);
        }

        private static void AddRecordsAndFeatures(TestHost host)
        {
            host.Add(
                new AccountingRecord { Id = 1, Source = "B", ControlSettlement = 0 },
                new AccountingRecord { Id = 2, Source = "K", ControlSettlement = 2 },
                new AccountingRecord { Id = 3, Source = "B", ControlSettlement = 0 },
                new AccountingRecord { Id = 4, Source = "K", ControlSettlement = 0 },
                new Feature { Id = 10, OnlyForBuffer = false },
                new Feature { Id = 11, OnlyForBuffer = true });
        }

        [Theory]
        [InlineData(typeof(AccountingRecordsUIService), "AccountingRecordParameters")]
        [InlineData(typeof(AccountingTurnoversUIService), "AccountingTurnoverParameters")]
        [InlineData(typeof(AccountingTurnoversPerMonthUIService), "AccountingTurnoverPerMonthParameters")]
        public void MetadataServices_LeaveBothMetadataToCaller_ForTheirRootPath(Type serviceType, string dataXPath)
        {
            using var host = new TestHost();
            var service = (IUIMetadataService)host.Container.Resolve(serviceType);
            var args = new ExecuteUIOperationArgs();

            var result = service.GetUIMetadata(args);

            Assert.Same(args, result.Args);
            Assert.Null(result.UIMetadata);
            Assert.Null(result.DataMetadata);
            var dataXPaths = (IList<string>)serviceType.GetProperty("DataXPaths").GetValue(null);
            Assert.Equal(new[] { dataXPath }, dataXPaths);
            Assert.NotSame(dataXPaths, serviceType.GetProperty("DataXPaths").GetValue(null));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NonTaxAccounts_RightsCheck_ShowsErrorAndRefuses_WithoutTheRight(bool granted)
        {
            using var host = new TestHost();
            if (granted)
            {
                host.Permissions.Granted.Add("{'Symfonia':'PKN_PGL','SymfoniaERP':'PKN_PGL'}");
            }

            Assert.Equal(granted, host.Container.Resolve<INonTaxAccountsUIService>().VerifyUserAccessWithMessage());
            Assert.Equal(granted ? 0 : 1, host.Messages.Errors.Count);
        }

        [Fact]
        public void RecordsOperations_ChangeFeatures_OnlyOnFilteredRecords_AndBufferOnlyFeatureNotOnBooks()
        {
            using var host = new TestHost();
            AddRecordsAndFeatures(host);
            var navigator = new FkNavigator { Features = new[] { 10, 11 } };

            Assert.True(RecordsOperations(host, navigator).ChangeFeaturesOnSelectedAccountingRecords(2, 1, true, null, "Id IN (1, 2)"));

            var assigned = host.Rows<AccountingRecordFeature>().Select(f => (f.AccountingRecordId, f.FeatureId)).OrderBy(f => f).ToList();
            Assert.Equal(new[] { (1L, 10), (1L, 11), (2L, 10) }, assigned);
            Assert.Single(host.Messages.Messages);
        }

        [Theory]
        [InlineData(true, new[] { 10 }, new[] { 3L })]
        [InlineData(false, null, new long[0])]
        public void RecordsOperations_ChangeFeatures_NarrowsToEditedRow_AndDoesNothingWithoutChosenFeatures(bool rowEdited, int[] features, long[] changed)
        {
            using var host = new TestHost();
            AddRecordsAndFeatures(host);
            var navigator = new FkNavigator { Features = features, RowEdited = rowEdited };

            Assert.Equal(features != null, RecordsOperations(host, navigator).ChangeFeaturesOnSelectedAccountingRecords(2, 3, true, null, "Id > 0"));

            Assert.Equal(changed, host.Rows<AccountingRecordFeature>().Select(f => f.AccountingRecordId));
            Assert.Empty(host.Messages.Messages);
        }

        [Fact]
        public void RecordsOperations_SubmitTransactions_LeaveOutControlSettlement2()
        {
            using var host = new TestHost();
            AddRecordsAndFeatures(host);
            var navigator = new FkNavigator();

            Assert.True(RecordsOperations(host, navigator).SubmitTransactionsOnSelectedAccountingRecords(new AccountingRecordsCardIndexRepositoryRequest { Subquery = "Id > 1" }));

            Assert.Equal(new[] { 3L, 4L }, navigator.Submitted.OrderBy(i => i));
        }

        [Fact]
        public void MarkersExt_Check_ShowsAndRefusesAccountsNotOnLastDictionaryLevel()
        {
            using var host = new TestHost();
            IList<DataFieldMessage> shown = null;
            host.ValidationInfo.Answer = messages =>
            {
                shown = messages;
                return true;
            };
            var service = host.Container.Resolve<IAccountsMarkersExtViewUIService>();
            var element = new AccountMarkersAvailabilityArgs { Account = "201-1", LastLevel = true, IsDictionaryElement = true };
            var underDictionary = new AccountMarkersAvailabilityArgs { Account = "201-2", LastLevel = true, HasDictionaryAncestor = true };
            var notLastLevel = new AccountMarkersAvailabilityArgs { Account = "202", IsDictionaryElement = true };

            Assert.True(service.CheckCanAssignMarkersToAccountsAndShowMessages(new[] { element, underDictionary }));
            Assert.Null(shown);

            Assert.False(service.CheckCanAssignMarkersToAccountsAndShowMessages(new[] { element, notLastLevel }));
            var message = Assert.Single(shown);
            Assert.Equal(MessageSeverity.Error, message.Severity);
            Assert.StartsWith("Konto 202:", message.Message);
        }

        [Fact]
        public void MarkersExt_Assign_CreatesRowsThenUpdatesThem_AndReturnsNoPDMarker()
        {
            using var host = new TestHost();
            var service = host.Container.Resolve<IAccountsMarkersExtViewUIService>();
            var rows = new List<AccountsMarkersTreeRow>
            {
                new AccountsMarkersTreeRow { YearId = 5, AccountId = 1, Account = "201-1" },
                new AccountsMarkersTreeRow { YearId = 5, AccountId = 2, Account = "201-2" },
            };

            var result = service.AssignMarkersExtToAccounts(rows, ("A.1", "B.2", "PD1"));
            Assert.Equal(new[] { (1, "201-1", "A.1", "B.2", (string)null), (2, "201-2", "A.1", "B.2", null) }, result);

            service.AssignMarkersExtToAccounts(rows, ("A.3", null, null));
            var stored = host.Rows<AccountMarkersExtDTO>().OrderBy(r => r.AccountId).Select(r => (r.YearId, r.AccountId, r.JpkMarkerKR1, r.JpkMarkerKR2));
            Assert.Equal(new[] { (5, 1, "A.3", (string)null), (5, 2, "A.3", null) }, stored);
        }

        [Fact]
        public void RPD_Rows_MainRowsWithMarkerRows_AndStoredAmountsAndNotesBySymbol()
        {
            using var host = new TestHost();
            host.Add(
                new RPDMainPositionDTO { Symbol = "K_1", Description = "Przychody" },
                new RPDMainPositionDTO { Symbol = "K_3", Description = "Dochód" },
                new RPDMainPositionDTO { Symbol = "K_7", Description = "Odliczenia" },
                new AccountJpkMarkerDTO { Shortcut = "PD1_1", Description = "Przychody ze sprzedaży", MarkerType = JpkMarkerType.Tax },
                new AccountJpkMarkerDTO { Shortcut = "PD1_PB_2", Description = "PB | Przychody PB", MarkerType = JpkMarkerType.Tax },
                new AccountJpkMarkerDTO { Shortcut = "PD3_PB", Description = "PB | Dochód bilansowy", MarkerType = JpkMarkerType.Tax },
                new AccountJpkMarkerDTO { Shortcut = "PD1_2", Description = "Przychody finansowe", MarkerType = JpkMarkerType.Tax },
                new AccountJpkMarkerDTO { Shortcut = "PD1_3", Description = "Aktywa", MarkerType = JpkMarkerType.KR },
                new AccountJpkMarkerDTO { Shortcut = "PD7", Description = "Odliczenia PD", MarkerType = JpkMarkerType.Tax },
                new AccountMarkersRPDDTO { YearId = 5, Symbol = "K_1", CalculatedAmount = 0, CorrectionAmount = 0, FinalAmount = 100 },
                new AccountMarkersRPDDTO { YearId = 5, Symbol = "K_1_2", CalculatedAmount = 0, FinalAmount = 0, Note = "uwaga", IsImportantNote = true },
                new AccountMarkersRPDDTO { YearId = 4, Symbol = "K_3", FinalAmount = 999 });
            var service = host.Container.Resolve<IAccountsMarkersRPDUIService>();

            var rows = service.GetRPDWithAmountsRows().ToList();

            Assert.Equal(new[]
            {
                ("K_1", "PRZYCHODY", true, string.Empty, (string)null),
                ("K_1_1", "Przychody ze sprzedaży", false, "PD1_1", "PD1_PB_1"),
                ("K_1_2", "Przychody finansowe", false, "PD1_2", "PD1_PB_2"),
                ("K_3", "DOCHÓD", true, string.Empty, null),
                ("K_3_1", "Dochód bilansowy", false, string.Empty, "PD3_PB"),
                ("K_7", "ODLICZENIA", true, string.Empty, null),
                ("K_7_1", "Odliczenia", false, null, null),
            }, rows.Select(r => (r.Symbol, r.Description, r.IsMain, r.JpkMarkerPD, r.JpkMarkerPDPB)));
            Assert.Equal(((decimal?)null, (decimal?)null, (decimal?)100), (rows[0].CalculatedAmount, rows[0].CorrectionAmount, rows[0].FinalAmount));
            Assert.Equal(((decimal?)0, (decimal?)0, "uwaga", true), (rows[2].CalculatedAmount, rows[2].FinalAmount, rows[2].Note, rows[2].IsImportantNote));
            Assert.Null(rows[3].FinalAmount);

            host.CurrentYearId = 6;
            rows = service.GetRPDWithAmountsRows().ToList();
            Assert.Equal(rows.Select(r => r.IsMain ? (decimal?)0 : null), rows.Select(r => r.FinalAmount));
        }

        [Fact]
        public void RPD_NoteDialog_SavesNoteForYearAndSymbol_AndCancelKeepsIt()
        {
            using var host = new TestHost();
            string details = null;
            var answer = (MessageResult.OK, "pierwsza", true);
            host.Popup.Answer = (args, presentation) =>
            {
                var data = XElement.Parse(args.InitialData);
                details = (string)data.Element("Details");
                data.Element("NoteDescription").Value = answer.Item2;
                data.Element("IsImportantNote").Value = answer.Item3.ToString();
                return new PopupServiceResult { OperationResult = answer.Item1, ResultData = data.ToString() };
            };
            var service = host.Container.Resolve<IAccountsMarkersRPDUIService>();

            Assert.Equal((true, "pierwsza", true), service.ShowRPDNoteDialog(5, "K_1_1", "Przychody ze sprzedaży"));
            Assert.Equal("Przychody ze sprzedaży", details);
            answer = (MessageResult.OK, "druga", false);
            Assert.Equal((true, "druga", false), service.ShowRPDNoteDialog(5, "K_1_1", "Przychody ze sprzedaży"));
            answer = (MessageResult.Cancel, "trzecia", true);
            Assert.Equal((false, "druga", false), service.ShowRPDNoteDialog(5, "K_1_1", "Przychody ze sprzedaży"));

            var stored = Assert.Single(host.Rows<AccountMarkersRPDDTO>());
            Assert.Equal(((short)5, "K_1_1", "druga", false), (stored.YearId, stored.Symbol, stored.Note, stored.IsImportantNote));
        }

        [Fact]
        public void RPD_Calculate_BalancesTheYearsRecordsOnAccountsWithTheRowsMarkers_PlusCorrection_MainRowsSumTheirPositions()
        {
            using var host = new TestHost();
            host.Add(
                new AccountMarkersDTO { YearId = 5, AccountId = 1, Account = "700", JpkMarkerPD = "PD1_1" },
                new AccountMarkersDTO { YearId = 5, AccountId = 2, Account = "750", JpkMarkerPD = "PD1_PB_1" },
                new AccountMarkersDTO { YearId = 4, AccountId = 3, Account = "760", JpkMarkerPD = "PD1_1" },
                new AccountMarkersDTO { YearId = 5, AccountId = 4, Account = "400", JpkMarkerPD = "PD2_1" },
                new AccountingRecord { Id = 1, YearId = 5, Account = "700", DebitAmount = 10, CreditAmount = 110 },
                new AccountingRecord { Id = 2, YearId = 5, Account = "750", CreditAmount = 20 },
                new AccountingRecord { Id = 3, YearId = 4, Account = "700", CreditAmount = 1000 },
                new AccountingRecord { Id = 4, YearId = 5, Account = "760", CreditAmount = 1000 },
                new AccountingRecord { Id = 5, YearId = 5, Account = "400", DebitAmount = 30 });
            var rows = new List<AccountsMarkersRPDRow>
            {
                new AccountsMarkersRPDRow { Symbol = "K_1", IsMain = true },
                new AccountsMarkersRPDRow { Symbol = "K_1_1", JpkMarkerPD = "PD1_1", JpkMarkerPDPB = "PD1_PB_1", CalculatedAmount = 999, CorrectionAmount = 10 },
                new AccountsMarkersRPDRow { Symbol = "K_1_2", JpkMarkerPD = "PD2_1", JpkMarkerPDPB = "PD2_PB_1" },
                new AccountsMarkersRPDRow { Symbol = "K_10", IsMain = true },
                new AccountsMarkersRPDRow { Symbol = "K_10_1", CorrectionAmount = -5 },
            };

            host.Container.Resolve<IAccountsMarkersRPDUIService>().CalculateRPDAmounts(rows);

            Assert.Equal(new decimal?[] { -90, -120, 30, 0, 0 }, rows.Select(r => r.CalculatedAmount));
            Assert.Equal(new decimal?[] { -80, -110, 30, -5, -5 }, rows.Select(r => r.FinalAmount));
        }

        [Fact]
        public void RPD_Save_StoresRowsForCurrentYear_UpdatingSymbolsAlreadyStored()
        {
            using var host = new TestHost();
            host.Add(new AccountMarkersRPDDTO { YearId = 4, Symbol = "K_1", FinalAmount = 1 });
            var service = host.Container.Resolve<IAccountsMarkersRPDUIService>();

            service.SaveRPDData(new List<AccountsMarkersRPDRow> { new AccountsMarkersRPDRow { Symbol = "K_1", IsMain = true, FinalAmount = 10 } });
            service.SaveRPDData(new List<AccountsMarkersRPDRow>
            {
                new AccountsMarkersRPDRow { Symbol = "K_1", IsMain = true, FinalAmount = 20 },
                new AccountsMarkersRPDRow { Symbol = "K_1_1", FinalAmount = 20, Note = "n" },
            });

            var stored = host.Rows<AccountMarkersRPDDTO>().OrderBy(r => r.YearId).ThenBy(r => r.Symbol).Select(r => (r.YearId, r.Symbol, r.FinalAmount, r.Note));
            Assert.Equal(new[] { ((short)4, "K_1", (decimal?)1, (string)null), ((short)5, "K_1", 20, null), ((short)5, "K_1_1", 20, "n") }, stored);
        }

        [Theory]
        [InlineData(MessageResult.OK, true, true)]
        [InlineData(MessageResult.Cancel, false, false)]
        public void RPD_CalculationParameters_ReturnAnsweredFlag_OrTheGivenOneOnCancel(MessageResult button, bool result, bool includeBuffer)
        {
            using var host = new TestHost();
            string initialData = null;
            host.Popup.Answer = (args, presentation) =>
            {
                initialData = args.InitialData;
                return new PopupServiceResult { OperationResult = button, ResultData = "<AccountsMarkersRPDParameters><IncludeBufferData>true</IncludeBufferData></AccountsMarkersRPDParameters>" };
            };

            Assert.Equal((result, includeBuffer), host.Container.Resolve<IAccountsMarkersRPDUIService>().ShowRPDCalculationParameters(false));
            Assert.Equal("False", (string)XElement.Parse(initialData).Element("IncludeBufferData"));
        }
    }
}
