/*
 * Tests the OSS procedure flow from the window's view model through the UI service to the data
 * service and the host's tables. Two recording classes replace one side of that chain. One logs
 * what the view model asks of the UI service; the other captures what the UI service passes to the
 * data service. AddDocumentsAndRates seeds documents across two quarters with ECB dollar and pound
 * rates. The tests check which documents are stored, their euro amounts, and the rate picked for
 * each currency.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class OssProcedureUIServiceTests
    {
        /// <summary>
        /// The data service as the UI service sees it: the currencies it is told, and the calls to
        /// save, answered with SaveResult.
        /// </summary>
        private class RecordingDataService : IOSSProcedureDataService
        {
            /// <summary>
            /// Handed back for any quarter and year; a test sets it to choose which currencies the
            /// UI service must price.
            /// </summary>
            public List<string> Currencies { get; set; } = new List<string>();

            public bool SaveResult { get; set; } = true;

            /// <summary>
            /// Each save is logged with the currency dictionary as received, so a test can check
            /// the rates the UI service worked out.
            /// </summary>
            public List<(short, short, bool, Dictionary<string, double>, Guid)> Saved { get; } = new List<(short, short, bool, Dictionary<string, double>, Guid)>();

            public int CurrenciesAsked { get; private set; }

            public IEnumerable<string> GetCurrenciesInQuarterlyPeriod(short quarter, short year)
            {
                CurrenciesAsked++;
                return Currencies;
            }

            public bool SaveOssDetailedData(short quarter, short year, bool includeDataFromBuffer, Dictionary<string, double> currencies, Guid guid)
            {
                Saved.Add((quarter, year, includeDataFromBuffer, currencies, guid));
                return SaveResult;
            }

            public IEnumerable<OSSDetailedDataDTO> GetOSSDetailedData(Guid guid)
            {
                return Enumerable.Empty<OSSDetailedDataDTO>();
            }
        }

        /// <summary>
        /// The UI service as the OSS window sees it: the quarters it is asked to save and to show.
        /// </summary>
        private class RecordingUIService : IOssProcedureUIService
        {
            public List<string> Calls { get; } = new List<string>();

            public void ShowOSSDataProcedureViewer(IEnumerable<OSSDetailedDataDTO> data, short period, short year)
            {
            }

            public bool ShowOSSProcedureDataChooser(ref short year, ref short period, ref bool takeBuffer, bool useDefaultBufferSettings, Guid guid, Dictionary<string, double> currencies = null)
            {
                return false;
            }

            public void ShowOssDataInExcel(Guid guid, short period, short year)
            {
                // Uses the same 'quarter/year' format as the save entry, so the test can compare
                // both calls as plain strings.
                Calls.Add($"pokaż {period}/{year}");
            }

            public bool SaveOssDetailedData(short quarter, short year, bool includeDataFromBuffer, Guid guid)
            {
                Calls.Add($"zapisz {quarter}/{year}");
                return true;
            }
        }

        [Fact]
        public void OssWindow_ShowsTheSameQuarterItSaved()
        {
            var uiService = new RecordingUIService();
            // The expected calls carry quarter 4 for SelectedQuarter 3, so the view model adds one
            // before passing it on. Confirm must save and then show that same quarter of the same
            // year, in that order.
            var viewModel = new OssProcedureViewModel(uiService) { SelectedYear = 2024, SelectedQuarter = 3 };

            Assert.True(viewModel.Confirm());

            Assert.Equal(new[] { "zapisz 4/2024", "pokaż 4/2024" }, uiService.Calls);
        }

        /// <summary>
        /// Documents of the second quarter of 2024 in euro and dollars (one in the buffer), one of
        /// the first quarter in pounds; dollar rates around the quarter's last day, a Sunday, so the
        /// rate of Monday 1 July is the quarter's.
        /// </summary>
        private static void AddDocumentsAndRates(TestHost host)
        {
            // For quarter 2, FV/1 (1 April) and FV/2 (30 June at noon) count, so the last day
            // counts in full. FV/3 counts only with the buffer, and FV/4 (31 March) and FV/5 (1
            // July) fall outside. The expected USD rate is 1.2, dated 1 July, not 1.25 from 28
            // June or 1.5 from 2 July. GBP has only a 28 June rate.
            host.Add(
                new OSSDocument { DocumentNumber = "FV/1", Date = new DateTime(2024, 4, 1), Country = "DE", Currency = "EUR", VatRate = 19, NetAmount = 100, VatAmount = 19 },
                new OSSDocument { DocumentNumber = "FV/2", Date = new DateTime(2024, 6, 30, 12, 0, 0), Country = "FR", Currency = "USD", VatRate = 20, NetAmount = 216, VatAmount = 43.2m },
                new OSSDocument { DocumentNumber = "FV/3", Date = new DateTime(2024, 5, 10), InBuffer = true, Country = "IT", Currency = "USD", VatRate = 22, NetAmount = 120, VatAmount = 26.4m },
                new OSSDocument { DocumentNumber = "FV/4", Date = new DateTime(2024, 3, 31), Country = "IE", Currency = "GBP", VatRate = 23, NetAmount = 100, VatAmount = 23 },
                new OSSDocument { DocumentNumber = "FV/5", Date = new DateTime(2024, 7, 1), Country = "IE", Currency = "GBP", VatRate = 23, NetAmount = 100, VatAmount = 23 },
                new ECBCurrencyRateDTO { Currency = "USD", Date = new DateTime(2024, 6, 28), Rate = 1.25 },
                new ECBCurrencyRateDTO { Currency = "USD", Date = new DateTime(2024, 7, 2), Rate = 1.5 },
                new ECBCurrencyRateDTO { Currency = "USD", Date = new DateTime(2024, 7, 1), Rate = 1.2 },
                new ECBCurrencyRateDTO { Currency = "GBP", Date = new DateTime(2024, 6, 28), Rate = 0.85 });
        }

        [Theory]
        [InlineData(false, "FV/1 FV/2")]
        [InlineData(true, "FV/1 FV/2 FV/3")]
        public void SaveOssDetailedData_StoresTheQuartersDocumentsInEuro_AtTheQuartersEcbRate(bool includeBuffer, string documents)
        {
            using var host = new TestHost();
            AddDocumentsAndRates(host);
            var guid = Guid.NewGuid();

            Assert.True(host.Container.Resolve<IOssProcedureUIService>().SaveOssDetailedData(2, 2024, includeBuffer, guid));

            var rows = host.Container.Resolve<IOSSProcedureDataService>().GetOSSDetailedData(guid).ToList();
            Assert.Equal(documents, string.Join(" ", rows.Select(r => r.DocumentNumber)));
            Assert.Equal(("DE", "EUR", 1d, 100m, 19m), (rows[0].Country, rows[0].Currency, rows[0].ExchangeRate, rows[0].NetAmountEur, rows[0].VatAmountEur));
            // The document's currency is divided by the quarter's ECB rate: 216 / 1.2 = 180 net
            // and 43.2 / 1.2 = 36 VAT. EUR rows keep rate 1 and their own amounts.
            Assert.Equal(("FR", "USD", 1.2d, 180m, 36m), (rows[1].Country, rows[1].Currency, rows[1].ExchangeRate, rows[1].NetAmountEur, rows[1].VatAmountEur));
            // The host's table holds as many rows as were read back for this guid, so the save
            // stored nothing under any other key.
            Assert.Equal(rows.Count, host.Rows<OSSDetailedDataDTO>().Count);
        }

        [Fact]
        public void SaveOssDetailedData_HandsOnEachCurrencyOfTheQuarterWithItsEcbRate_ZeroWithoutOne()
        {
            using var host = new TestHost();
            AddDocumentsAndRates(host);
            var dataService = new RecordingDataService { Currencies = { "USD", "GBP" } };
            // Replacing the data service exposes the dictionary the UI service builds, while the
            // rates it must find still come from the seeded table.
            host.Container.RegisterInstance<IOSSProcedureDataService>(dataService);
            var guid = Guid.NewGuid();

            Assert.True(host.Container.Resolve<IOssProcedureUIService>().SaveOssDetailedData(2, 2024, true, guid));

            var (quarter, year, includeBuffer, currencies, savedGuid) = Assert.Single(dataService.Saved);
            Assert.Equal(((short)2, (short)2024, true, guid), (quarter, year, includeBuffer, savedGuid));
            // USD gets 1.2 as above. GBP, whose only rate is dated 28 June, gets 0 instead of that
            // earlier rate.
            Assert.Equal(new Dictionary<string, double> { { "USD", 1.2 }, { "GBP", 0 } }, currencies);
        }

        [Fact]
        public void DataService_CurrenciesOfTheQuarterOnceWithoutEuro_AndNothingStoredWithoutARate()
        {
            using var host = new TestHost();
            AddDocumentsAndRates(host);
            var service = host.Container.Resolve<IOSSProcedureDataService>();
            var guid = Guid.NewGuid();

            // Quarter 2 has EUR and USD documents, but only USD comes back, and only once, even
            // though FV/2 and the buffered FV/3 both use it. Quarter 1 gives GBP from FV/4.
            Assert.Equal(new[] { "USD" }, service.GetCurrenciesInQuarterlyPeriod(2, 2024));
            Assert.Equal(new[] { "GBP" }, service.GetCurrenciesInQuarterlyPeriod(1, 2024));

            // With USD at 0, or with no USD entry at all (only GBP given), FV/2 has no usable
            // rate. The save then returns false and stores nothing, not even the EUR document.
            Assert.False(service.SaveOssDetailedData(2, 2024, false, new Dictionary<string, double> { { "USD", 0 } }, guid));
            Assert.False(service.SaveOssDetailedData(2, 2024, false, new Dictionary<string, double> { { "GBP", 0.85 } }, guid));
            Assert.Empty(host.Rows<OSSDetailedDataDTO>());
        }
    }
}
