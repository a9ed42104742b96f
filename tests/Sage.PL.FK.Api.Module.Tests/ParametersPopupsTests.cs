/*
 * Tests where a confirmed parameters or settings popup lands: the filter manager's stored
 * parameters, a filter event, the settings and BO/OR tables, a tree view model, or the next
 * popup's data. The Confirm helper subscribes to the filter event before opening the popup through
 * a given data operations service. It makes the popup return the parameters with Account and one
 * other element changed. The List class supplies the unique id that each list's parameters and
 * filter events are keyed by.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Prism.Events;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.ApplicationLayer.Metadata.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Manager;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.ViewModel;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    /// <summary>
    /// Parameter and settings popups confirmed by the user, through the host's popup and the
    /// module's data operations services.
    /// </summary>
    public class ParametersPopupsTests
    {
        [Fact]
        public void RecordsParameters_Confirmed_AreTheListsWithItsBOORRows_AndFilterIt()
        {
            using var host = new TestHost();
            // Registered per test, so Confirm subscribes on the same aggregator the popup service
            // is expected to publish on.
            host.Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            host.Add(new AccountingYearDTO { Id = 5, DateFrom = new DateTime(2024, 1, 1), DateTo = new DateTime(2024, 12, 31) },
                new AccountBOOR { YearId = 5, Account = "201-1", BODebit = 10 });
            var list = new List();
            var filterManager = host.Container.Resolve<IAccountingRecordsCardIndexFilterManager>();
            // Creates the list's parameters, which GetParametersFor then returns as the popup's
            // initial XML.
            filterManager.CreateParametersFor(list);

            var published = Confirm<AccountingRecordsCardIndexDTO>(host, filterManager.GetParametersFor(list),
                host.Container.Resolve<AccountingRecordParametersDataOperationsUIService>(), "201*", "<PeriodFrom>2024-01-01</PeriodFrom>");

            Assert.Equal(("201*", "2024-01-01"), ReadAccountAndPeriod(filterManager.GetParametersFor(list)));
            // The mask '201*' becomes [Account] Like '201%', with '*' turned into the SQL
            // wildcard. The event carries the list's own UniqueId.
            Assert.Equal((list.UniqueId, "[Account] Like '201%'"), (published.UniqueElement.UniqueId, published.FilterString));
            Assert.Equal("201*", Assert.Single(host.Rows<AccountingRecordParametersSettings>()).Account);
            // BODebit 10 on 201-1 gives one BO component; no OR amounts were seeded, so there is
            // no OR row.
            Assert.Equal(("201-1", "BO"), host.Rows<AccountingRecordBOORComponent>().Select(c => (c.Account, c.Document)).Single());
        }

        [Fact]
        public void TurnoversParameters_Confirmed_AreTheirListsAndFilterIt_ThePerMonthListTakingThemWhole()
        {
            using var host = new TestHost();
            host.Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // Registered as container singletons so this test and the popup services share one
            // manager of each kind. That sharing is how confirmed values reach
            // GetSqlFunctionParameters below.
            host.Container.RegisterType<IAccountingTurnoversCardIndexFilterManager, AccountingTurnoversCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            host.Container.RegisterType<IAccountingTurnoversPerMonthCardIndexFilterManager, AccountingTurnoversPerMonthCardIndexFilterManager>(new ContainerControlledLifetimeManager());
            host.Container.RegisterType<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager, AccountingTurnoversLastAnalyticalLevelFilterManager>(new ContainerControlledLifetimeManager());
            var tree = new List();
            var perMonth = new List();
            var lastLevel = new List();
            var turnovers = host.Container.Resolve<IAccountingTurnoversCardIndexFilterManager>();
            var perMonthManager = host.Container.Resolve<IAccountingTurnoversPerMonthCardIndexFilterManager>();
            var lastLevelManager = host.Container.Resolve<IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager>();
            turnovers.CreateParametersFor(tree);
            lastLevelManager.CreateParametersFor(lastLevel);
            // The per-month list's parameters are built from the tree's parameters with account
            // 201 rather than created on their own.
            perMonthManager.CreateParametersFromTurnoversFor(perMonth, XDocument.Parse(turnovers.GetParametersFor(tree)), "201");

            var treeFilter = Confirm<AccountingTurnoversTreeRow>(host, turnovers.GetParametersFor(tree),
                host.Container.Resolve<AccountingTurnoverParametersDataOperationsUIService>(), "202", "<Buffer>true</Buffer>");
            var perMonthFilter = Confirm<AccountingTurnoversPerMonthCardIndexDTO>(host, perMonthManager.GetParametersFor(perMonth),
                host.Container.Resolve<AccountingTurnoverPerMonthParametersDataOperationsUIService>(), "203", "<Buffer>true</Buffer>");
            var lastLevelFilter = Confirm<AccountingTurnoversLastAnalyticalLevelCardIndexDTO>(host, lastLevelManager.GetParametersFor(lastLevel),
                host.Container.Resolve<AccountingTurnoversLastAnalyticalLevelParametersDataOperationsUIService>(), "204;205", "<Buffer>true</Buffer>");

            Assert.Equal((tree.UniqueId, "[Account] = '202'"), (treeFilter.UniqueElement.UniqueId, treeFilter.FilterString));
            // The per-month list gets an empty filter string although its account changed to 203:
            // it takes its parameters whole instead of filtering by them.
            Assert.Equal((perMonth.UniqueId, string.Empty), (perMonthFilter.UniqueElement.UniqueId, perMonthFilter.FilterString));
            // Semicolon-separated accounts become equality tests joined with Or. A plain account
            // such as 202 becomes a single equality, unlike the '*' mask, which became Like.
            Assert.Equal((lastLevel.UniqueId, "[Account] = '204' Or [Account] = '205'"), (lastLevelFilter.UniqueElement.UniqueId, lastLevelFilter.FilterString));
            // Whatever the filter, each manager's SQL function parameters keep the confirmed
            // Account text unchanged, semicolons included.
            Assert.Equal(new object[] { "202", "203", "204;205" }, new[] { turnovers.GetSqlFunctionParameters(tree), perMonthManager.GetSqlFunctionParameters(perMonth),
                lastLevelManager.GetSqlFunctionParameters(lastLevel) }.Select(p => p["Account"]));
            // Buffer, set to true in the popup, must arrive as a boolean: Assert.Equal compares
            // via Equals, so the text "True" would fail.
            Assert.Equal(true, lastLevelManager.GetSqlFunctionParameters(lastLevel)["Buffer"]);
        }

        [Fact]
        public void MarkersParameters_Confirmed_BecomeTheTreesParameters()
        {
            using var host = new TestHost();
            // Registered with the host's data operations under the service's own DataXPaths, so
            // the popup opened below is handled by it.
            host.DataOperations.RegisterDataOperationsService<AccountsMarkersParametersDataOperationsUIService>(AccountsMarkersParametersDataOperationsUIService.DataXPaths);
            // Singleton, so the view model resolved here is the one the confirm is expected to
            // update.
            host.Container.RegisterType<AccountsMarkersTreeViewModel>(new ContainerControlledLifetimeManager());
            var viewModel = host.Container.Resolve<AccountsMarkersTreeViewModel>();
            var changes = 0;
            viewModel.ParametersChanged += (s, e) => changes++;
            // The answer changes ShowOnlyAssignedPositions by plain text replacement. The initial
            // data must therefore contain exactly the 'False' element, and the lowercase 'true'
            // written in its place must still read as true.
            host.Popup.Answer = (args, presentation) => new PopupServiceResult
            {
                OperationResult = MessageResult.OK,
                ResultData = args.InitialData.Replace("<ShowOnlyAssignedPositions>False</ShowOnlyAssignedPositions>", "<ShowOnlyAssignedPositions>true</ShowOnlyAssignedPositions>")
            };

            host.Container.Resolve<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IAccountsMarkersViewUIService>().ShowAccountsMarkersParameters(null);

            Assert.True(viewModel.Parameters.ShowOnlyAssignedPositions.Value);
            // One confirm raises ParametersChanged exactly once.
            Assert.Equal(1, changes);
        }

        [Fact]
        public void JpkKrPdSettings_ConfirmedForTheYear_AreReadForIt_AndAYearWithoutThemReadsAsNone()
        {
            using var host = new TestHost();
            // The test reads these back for year 5 with ModuleCode FKF and expects nothing for
            // year 4, so the confirm stores them for one year only.
            host.Popup.Answer = (args, presentation) => new PopupServiceResult
            {
                OperationResult = MessageResult.OK,
                ResultData = "<JPK_KR_PD_Settings><UnitType>Inna</UnitType><BalanceArrangement>3</BalanceArrangement><ProfitAndLossArrangement>4</ProfitAndLossArrangement></JPK_KR_PD_Settings>"
            };
            host.Container.Resolve<Sage.PL.FK.Api.ViewLayer.Interfaces.Services.IAccountsMarkersViewUIService>().ShowJPK_KR_PD_Settings();
            var settingsService = host.Container.Resolve<IMetadataDTOGenericService>();

            var current = settingsService.Read(out JPK_KR_PD_Settings settings, 5, new System.Collections.Generic.Dictionary<string, object> { { "ModuleCode", "FKF" } });
            var other = settingsService.Read(out JPK_KR_PD_Settings none, 4, new System.Collections.Generic.Dictionary<string, object> { { "ModuleCode", "FKF" } });

            Assert.False(current.IsError);
            Assert.Equal(("Inna", 3, 4), (settings.UnitType.Value, settings.BalanceArrangement.Value, settings.ProfitAndLossArrangement.Value));
            Assert.False(other.IsError);
            // A year without settings is not an error: Read succeeds and leaves the out value
            // null.
            Assert.Null(none);
        }

        [Fact]
        public void DeclarationParameters_ConfirmedAreTheDataOfThePopupOpenedNext()
        {
            using var host = new TestHost();
            var service = host.Container.Resolve<DeclarationParametersDataOperationsService>();
            string shown = null;
            host.Popup.Answer = (args, presentation) =>
            {
                shown = args.InitialData;
                return new PopupServiceResult { OperationResult = MessageResult.OK, ResultData = "<DeclarationParameters><Signer>Jan Nowak</Signer></DeclarationParameters>" };
            };

            // The first Show has no InitialData and nothing confirmed yet, so the popup opens with
            // null data. Its OK answer is expected to be kept by the service and offered as the
            // data of the second Show.
            host.Popup.Show(new PopupServiceArgs { DataOperationsService = service }, new PopupServicePresentationArgs());
            Assert.Null(shown);
            host.Popup.Show(new PopupServiceArgs { DataOperationsService = service }, new PopupServicePresentationArgs());

            Assert.Equal("<DeclarationParameters><Signer>Jan Nowak</Signer></DeclarationParameters>", shown);
        }

        /// <summary>
        /// Subscribes before showing so the event published on OK is caught; returns null if none
        /// is published. Account and the element named in other must already exist in parameters.
        /// Otherwise Element returns null and setting Value throws.
        /// </summary>
        private static UniqueFilterAppliedEvent<T> Confirm<T>(TestHost host, string parameters, IDataOperationsService service, string account, string other)
        {
            UniqueFilterAppliedEvent<T> published = null;
            host.Container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<UniqueFilterAppliedEvent<T>>>().Subscribe(e => published = e);
            var confirmed = XElement.Parse(parameters);
            confirmed.Element("Account").Value = account;
            var otherValue = XElement.Parse(other);
            confirmed.Element(otherValue.Name).Value = otherValue.Value;
            host.Popup.Answer = (args, presentation) => new PopupServiceResult { OperationResult = MessageResult.OK, ResultData = confirmed.ToString() };

            host.Popup.Show(new PopupServiceArgs { DataOperationsService = service, InitialData = parameters }, new PopupServicePresentationArgs());

            return published;
        }

        private static (string Account, string PeriodFrom) ReadAccountAndPeriod(string parameters)
        {
            var root = XElement.Parse(parameters);
            // PeriodFrom is read through the XML DateTime conversion and reformatted, so the
            // comparison does not depend on how the date was serialized.
            return ((string)root.Element("Account"), ((DateTime)root.Element("PeriodFrom")).ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Each instance gets a new Guid string, so every list in a test has its own id.
        /// </summary>
        private sealed class List : IUniqueElement
        {
            public string UniqueId { get; set; } = Guid.NewGuid().ToString();
        }
    }
}
