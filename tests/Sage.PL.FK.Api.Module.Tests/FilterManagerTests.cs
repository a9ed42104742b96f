/*
 * Tests for the card-index filter managers, which keep an XML parameter document for each list
 * under the list's UniqueId and turn it into SQL function arguments and filter strings. Parameters
 * get stored in two ways: SetParametersFor stores them directly, and the Create… methods convert
 * another list's parameter document. They are read back through GetParametersFor,
 * GetSqlFunctionParameters and CreateFilterStringFor. The private UniqueElement gives each list
 * nothing but an id string.
 */
using System;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class FilterManagerTests
    {
        /// <summary>
        /// Month-based turnover parameters become record parameters here. February 2024 widens to
        /// 2024-02-01 through 2024-02-29, the leap-year last day, so the period always covers whole
        /// months.
        /// </summary>
        [Theory]
        [InlineData("2024-02", "2024-02", "2024-02-01", "2024-02-29")]
        public void RecordsFromTurnovers_CoverWholeMonths_AndKeepAccountBufferAndYearEndTransfer(string periodFrom, string periodTo, string expectedFrom, string expectedTo)
        {
            var filterManager = new AccountingRecordsCardIndexFilterManager();
            var records = new UniqueElement("zapisy-2");

            // The returned document is stored for the records list. Its Uid is replaced by the
            // list's id, and GetParametersFor later returns exactly the same text.
            var parameters = filterManager.CreateParametersFromTurnoversFor(records, new XDocument(new XElement("AccountingTurnoverPerMonthParameters",
                new XElement("Uid", "obroty-1"), new XElement("Account", "201;202"), new XElement("PeriodFrom", periodFrom), new XElement("PeriodTo", periodTo),
                new XElement("Buffer", "true"), new XElement("YearEndTransfer", "true"), new XElement("EXTCurrency", "EUR"))));

            Assert.Equal("zapisy-2", parameters.Root.Element("Uid").Value);
            Assert.Equal(parameters.ToString(), filterManager.GetParametersFor(records));
            var values = filterManager.GetSqlFunctionParameters(records);
            Assert.Equal(DateTime.Parse(expectedFrom), values["PeriodFrom"]);
            Assert.Equal(DateTime.Parse(expectedTo), values["PeriodTo"]);
            Assert.Equal("201;202", values["Account"]);
            // Buffer carries over unchanged. The turnovers' YearEndTransfer arrives under the name
            // AddAmountsAccountedForFinancialResultAccount, and AmountTo, absent from the input,
            // comes out as 0.
            Assert.Equal(true, values["Buffer"]);
            Assert.Equal(true, values["AddAmountsAccountedForFinancialResultAccount"]);
            Assert.Equal(0m, values["AmountTo"]);
        }

        [Fact]
        public void TurnoversFromRecords_CoverWholeMonths_AndTakeTheYearEndTransfer()
        {
            var filterManager = new AccountingTurnoversCardIndexFilterManager();
            var turnovers = new UniqueElement("obroty-2");

            // In the other direction, 2024-04-10 to 2024-06-05 widens to April 1 through June 30.
            // AddAmountsAccountedForFinancialResultAccount becomes YearEndTransfer and Buffer
            // defaults to false. AmountFrom has no counterpart, so its key is dropped.
            filterManager.CreateParametersFromRecordsFor(turnovers, new XDocument(new XElement("AccountingRecordParameters",
                new XElement("Account", "3*"), new XElement("PeriodFrom", "2024-04-10"), new XElement("PeriodTo", "2024-06-05"),
                new XElement("AmountFrom", "100"), new XElement("AddAmountsAccountedForFinancialResultAccount", "true"))));

            var values = filterManager.GetSqlFunctionParameters(turnovers);
            Assert.Equal(new DateTime(2024, 4, 1), values["PeriodFrom"]);
            Assert.Equal(new DateTime(2024, 6, 30), values["PeriodTo"]);
            Assert.Equal(true, values["YearEndTransfer"]);
            Assert.Equal(false, values["Buffer"]);
            Assert.False(values.ContainsKey("AmountFrom"));
        }

        [Fact]
        public void PerMonthFromTurnovers_WithoutList_KeepsThemUnderANewListId()
        {
            var filterManager = new AccountingTurnoversPerMonthCardIndexFilterManager();

            // With a null list the manager makes up a list id and returns it in the document's
            // Uid. Two calls give two different ids, and the first list keeps account 201 with an
            // empty EXTCurrency.
            var first = filterManager.CreateParametersFromTurnoversFor(null, new XDocument(new XElement("AccountingTurnoverParameters")), "201");
            var second = filterManager.CreateParametersFromTurnoversFor(null, new XDocument(new XElement("AccountingTurnoverParameters")), "202");

            var firstList = new UniqueElement(first.Root.Element("Uid").Value);
            Assert.NotEqual(firstList.UniqueId, second.Root.Element("Uid").Value);
            Assert.Equal("201", filterManager.GetSqlFunctionParameters(firstList)["Account"]);
            Assert.Equal(string.Empty, filterManager.GetSqlFunctionParameters(firstList)["EXTCurrency"]);
        }

        /// <summary>
        /// An empty mask, or one holding a bare "*", gives no filter. '*' becomes '%' and '?'
        /// becomes '_' in a Like test. Masks split on ';' are trimmed and joined with Or, and a
        /// quote inside an account is doubled.
        /// </summary>
        [Theory]
        [InlineData("", "")]
        [InlineData("201;*", "")]
        [InlineData("201", "[Account] = '201'")]
        [InlineData("201-*; 2?2", "[Account] Like '201-%' Or [Account] Like '2_2'")]
        [InlineData("20'1", "[Account] = '20''1'")]
        public void FilterString_SelectsTheAccountsOfTheParameters(string account, string filterString)
        {
            var filterManager = new AccountingTurnoversLastAnalyticalLevelFilterManager();
            var list = new UniqueElement("ostatni-2");
            filterManager.SetParametersFor(list, new XElement("AccountingTurnoversLastAnalyticalLevelParameters", new XElement("Account", account)).ToString());

            Assert.Equal(filterString, filterManager.CreateFilterStringFor(list));
        }

        [Fact]
        public void CreateParameters_KeepsWhatTheListHas_AndGivesDefaultsToANewList()
        {
            var filterManager = new AccountingRecordsCardIndexFilterManager();
            var list = new UniqueElement("zapisy-3");
            var other = new UniqueElement("zapisy-4");
            filterManager.SetParametersFor(list, new XElement("AccountingRecordParameters", new XElement("Account", "401")).ToString());

            // CreateParametersFor keeps parameters a list already has and gives a list without
            // them defaults, such as a PeriodTo of December 31 of the current year.
            filterManager.CreateParametersFor(list);
            filterManager.CreateParametersFor(other);

            Assert.Equal("401", filterManager.GetSqlFunctionParameters(list)["Account"]);
            Assert.Equal(new DateTime(DateTime.Today.Year, 12, 31), filterManager.GetSqlFunctionParameters(other)["PeriodTo"]);
            // A list never given parameters yields an empty dictionary, and a null list yields
            // null parameters.
            Assert.Empty(filterManager.GetSqlFunctionParameters(new UniqueElement("zapisy-5")));
            Assert.Null(filterManager.GetParametersFor(null));
        }

        private class UniqueElement : IUniqueElement
        {
            public UniqueElement(string uniqueId)
            {
                UniqueId = uniqueId;
            }

            public string UniqueId { get; set; }
        }
    }
}
