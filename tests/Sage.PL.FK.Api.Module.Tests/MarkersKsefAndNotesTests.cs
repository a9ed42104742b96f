/*
 * Tests of the account markers service, the KSeF invoice template and import services, the account
 * note popup and telemetry, each in a fresh TestHost. A test hands entities to the host with Add,
 * calls a service resolved from the container, and compares its answer with the rows the host
 * returns from Rows<T>. Services the host doesn't resolve by itself are registered at the start of
 * the test that needs them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using AutoMapper;
using Sage.PL.Common.Application.LifetimeManagement;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.FK.Api.ApplicationLayer.Services;
using Sage.PL.FK.Api.BusinessLayer.DTO;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.BusinessLayer.Services;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.DAL.Repositories;
using Sage.PL.FK.Api.DAL.Repositories.Telemetry;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Factories;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Repositories.Telemetry;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Sage.PL.FK.Api.ViewLayer.Metadata.Services;
using Sage.PL.FK.Api.ViewLayer.Services;
using Sage.PL.Users.Interfaces.Services;
using Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class MarkersKsefAndNotesTests
    {
        /// <summary>
        /// Builds operation arguments by mapping year-5 tree rows with the host's AutoMapper
        /// instance, the same mapping a tree selection would go through.
        /// </summary>
        private static List<AccountMarkersOperationArgs> Selected(TestHost host, params (int Id, string Account)[] accounts)
        {
            var mapper = host.Container.Resolve<IFactory<IMapper>>().Get();
            return accounts.Select(a => mapper.Map<AccountMarkersOperationArgs>(new AccountsMarkersTreeRow { YearId = 5, AccountId = a.Id, Account = a.Account })).ToList();
        }

        [Fact]
        public void CopyKRMarkers_GivesEachBranchTheMarkersOfItsNearestSelectedAccount_SkippingAccountsWithoutThem()
        {
            using var host = new TestHost();
            // 201 and 201-1 carry KR markers. 201-2 has KR2 and PD of its own, and 202 has no
            // markers row.
            host.Add(
                new AccountsPlanEntry { id = 1, rokId = 5, konto = "201" },
                new AccountsPlanEntry { id = 2, rokId = 5, konto = "201-1" },
                new AccountsPlanEntry { id = 3, rokId = 5, konto = "201-1-5" },
                new AccountsPlanEntry { id = 4, rokId = 5, konto = "201-2" },
                new AccountsPlanEntry { id = 5, rokId = 5, konto = "202" },
                new AccountsPlanEntry { id = 6, rokId = 5, konto = "202-1" },
                new AccountMarkersDTO { YearId = 5, AccountId = 1, Account = "201", JpkMarkerKR1 = "A" },
                new AccountMarkersDTO { YearId = 5, AccountId = 2, Account = "201-1", JpkMarkerKR1 = "B", JpkMarkerKR2 = "C" },
                new AccountMarkersDTO { YearId = 5, AccountId = 4, Account = "201-2", JpkMarkerKR2 = "X", JpkMarkerPD = "P" });
            var service = host.Container.Resolve<IAccountsMarkersService>();
            // The selection lists 201-1 before its parent 201, so the nearest selected ancestor
            // must win whatever the order.
            var selected = Selected(host, (2, "201-1"), (1, "201"), (5, "202"));

            service.ValidateCanCopyKRMarkersToAccountsInBranches(selected);
            // Worked through: 201-1-5 takes B and C from 201-1. 201-2 takes A from 201, and its
            // KR2 X is overwritten by 201's null while its PD P stays, so only KR markers are
            // copied. 202 has no markers, so 202-1 is absent from the result.
            var result = service.CopyKRMarkersToAccountsInBranches(selected, 1, 2);

            var expected = new[]
            {
                (1, "201", "A", (string)null, (string)null),
                (2, "201-1", "B", "C", null),
                (3, "201-1-5", "B", "C", null),
                (4, "201-2", "A", null, "P"),
            };
            Assert.Equal(expected, result.OrderBy(r => r.AccountId));
            // The returned rows must match the stored rows, so the copy is written as well as
            // reported.
            Assert.Equal(expected, host.Rows<AccountMarkersDTO>().OrderBy(r => r.AccountId).Select(r => (r.AccountId, r.Account, r.JpkMarkerKR1, r.JpkMarkerKR2, r.JpkMarkerPD)));
        }

        /// <summary>
        /// Expected messages are joined by '|' after the line breaks in the exception text are
        /// replaced. A null expectation means no ArgumentException was thrown.
        /// </summary>
        [Theory]
        [InlineData("", "Nie wybrano kont.")]
        [InlineData("5:1:201,5:0:202", "Brak danych konta.")]
        [InlineData("6:1:201,5:2:202", "Wybrano konta z różnych lat obrachunkowych.|Nie wybrano kont posiadających znacznik KR.")]
        [InlineData("5:2:202,5:1:201", null)]
        public void ValidateCopyKRMarkers_ThrowsTheReasons_UnlessAccountsOfOneYearHaveAKRMarkerStored(string accounts, string errors)
        {
            using var host = new TestHost();
            // Account 201 has a KR marker only in year 5; in year 6 it has just PD.
            host.Add(new AccountMarkersDTO { YearId = 5, AccountId = 1, Account = "201", JpkMarkerKR2 = "A" }, new AccountMarkersDTO { YearId = 6, AccountId = 1, Account = "201", JpkMarkerPD = "P" });
            // Each case lists year:id:account triples. Id 0 gives the missing-data message, and
            // the mix of years 6 and 5 gives two messages, since neither account has a stored KR
            // marker in its own year. The last case passes because 201 has KR2 in year 5.
            var selected = accounts.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(a => a.Split(':'))
                .Select(a => new AccountMarkersOperationArgs { YearId = int.Parse(a[0]), AccountId = int.Parse(a[1]), Account = a[2] }).ToList();

            var thrown = Record.Exception(() => host.Container.Resolve<IAccountsMarkersService>().ValidateCanCopyKRMarkersToAccountsInBranches(selected));

            Assert.Equal(errors, (thrown as ArgumentException)?.Message.Replace(Environment.NewLine, "|"));
        }

        [Fact]
        public void AssignBookingTemplate_StoresEachInvoicesChosenTemplate_ThenChangesIt()
        {
            using var host = new TestHost();
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();
            var service = host.Container.Resolve<KSeFInvoiceBookingTemplateAssignmentUIService>();

            // A null entry and an entry without a Guid are passed too, and the final count of two
            // shows neither adds a row.
            service.SaveSelectedTemplateForInvoices(new List<KSeFCardIndexDTO> { new KSeFCardIndexDTO { Guid = first, TemplateId = 7 }, null, new KSeFCardIndexDTO { TemplateId = 3 } });
            // Saving the first invoice again with no template updates its row to a null template
            // instead of removing it or adding another.
            service.SaveSelectedTemplateForInvoices(new List<KSeFCardIndexDTO> { new KSeFCardIndexDTO { Guid = second, TemplateId = 4 }, new KSeFCardIndexDTO { Guid = first } });

            var stored = host.Rows<KsefReconciliationTemplateDTO>().Select(t => (t.InvoiceGuid, t.TemplateId)).ToList();
            Assert.Equal(2, stored.Count);
            Assert.Contains((first, (int?)null), stored);
            Assert.Contains((second, (int?)4), stored);
        }

        [Fact]
        public async Task KsefImport_GivesEachInvoiceNotBookedYetOneBufferDocumentOfTheYear()
        {
            using var host = new TestHost();
            host.Container.RegisterType<IDocumentRepository, DocumentRepository>();
            host.Container.RegisterType<IKSeFInvoicesImportUIService, FKKSeFInvoicesImportUIService>();
            var booked = Guid.NewGuid();
            var fresh = Guid.NewGuid();
            // The booked invoice already has a document in year 4 with Source 0.
            host.Add(new DocumentDTO { Id = 1, YearId = 4, Source = 0, KsefGuid = booked });

            await host.Container.Resolve<IKSeFInvoicesImportUIService>().ImportKsefInvoicesAsync(
                new List<InvoiceToGet> { new InvoiceToGet { Id = booked }, new InvoiceToGet { Id = fresh }, new InvoiceToGet { Id = fresh } },
                new KSeFInvoicesImportArgs());

            var documents = host.Rows<DocumentDTO>().OrderBy(d => d.Id).Select(d => (d.YearId, d.Source, d.KsefGuid)).ToList();
            // The booked invoice's document is left as it was. The fresh invoice gets exactly one
            // new document with YearId 5 and Source 1, even though it was listed twice.
            Assert.Equal(new[] { ((short)4, (short)0, (Guid?)booked), ((short)5, (short)1, (Guid?)fresh) }, documents);
        }

        [Fact]
        public void AccountNotePopup_StoresTheRecordsNoteOnConfirm_UpdatesIt_AndRemovesItWhenEmptied()
        {
            using var host = new TestHost();
            host.DataOperations.RegisterDataOperationsService<AccountNoteDataOperationsUIService>(AccountNoteDataOperationsUIService.DataXPaths);
            // Metadata naming the two fields that the note's popup data carries.
            host.DataMetadata.DataMetadata["AccountNote"] = "<AccountNote><Field Name=\"NoteDescription\" /><Field Name=\"IsImportantNote\" /></AccountNote>";
            host.Add(new AccountingRecord { Id = 7 });
            // The popup lambda captures answer, so reassigning it before each ShowNoteDialog
            // changes what the next confirmation returns.
            var answer = ("pierwsza", true);
            host.Popup.Answer = (args, presentation) =>
            {
                // Simulates the user's edit: parse the initial data, fill both fields and confirm
                // with OK.
                var data = XElement.Parse(args.InitialData);
                data.Element("NoteDescription").Value = answer.Item1;
                data.Element("IsImportantNote").Value = answer.Item2.ToString();
                return new PopupServiceResult { OperationResult = MessageResult.OK, ResultData = data.ToString() };
            };
            var service = host.Container.Resolve<IAccountNoteNoteUIService>();

            service.ShowNoteDialog(7, "Zapis: 201");
            var note = Assert.Single(host.Rows<NotesDTO>());
            // The note is stored for record 7 in idExt with its text in dane, and pole is 2 when
            // the note is marked important.
            Assert.Equal((15, 7, "pierwsza", 2), (note.typ, note.idExt, note.dane, note.pole));

            answer = ("druga", false);
            service.ShowNoteDialog(7, "Zapis: 201");
            note = Assert.Single(host.Rows<NotesDTO>());
            // The same single row is updated in place, and pole drops to 1 when the note is not
            // important.
            Assert.Equal(("druga", 1), (note.dane, note.pole));

            // A description of only whitespace counts as empty, so the note row is removed.
            answer = (" ", true);
            service.ShowNoteDialog(7, "Zapis: 201");
            Assert.Empty(host.Rows<NotesDTO>());
        }

        [Fact]
        public void Telemetry_SendsHowManyRowsEachOfTheModulesOwnDataSetsKeeps()
        {
            using var host = new TestHost();
            var telemetry = new TelemetryLimitedService();
            host.Container.RegisterInstance<ITelemetryLimitedService>(telemetry);
            host.Container.RegisterInstance<ILoginService>(new LoginService());
            // TelemetryCacheResetOnLogoff is resolved first because the telemetry service
            // registration takes it as its lifetime manager.
            var mediator = host.Container.Resolve<TelemetryCacheResetOnLogoff>();
            host.Container.RegisterType<IFKFTelemetryService, FKFTelemetryService>(new ExplicitLifetimeManager(mediator));
            host.Container.RegisterType<ITelemetryDataRepository, TelemetryDataRepository>();
            host.Add(
                new AccountMarkersDTO { YearId = 5, AccountId = 1, Account = "201" },
                new AccountMarkersDTO { YearId = 5, AccountId = 2, Account = "202" },
                new KsefReconciliationTemplateDTO { InvoiceGuid = Guid.NewGuid(), TemplateId = 1 });

            host.Container.Resolve<IFKFTelemetryService>().CollectAndSendTelemetry();

            var sent = Assert.Single(telemetry.PageViews).Properties;
            // Counts arrive as strings: two marker rows, one template row, and no declarations
            // since none were added.
            Assert.Equal(("2", "1", "0"), (sent["AccountsMarkers"], sent["KsefReconciliationTemplates"], sent["Declarations"]));
        }
    }
}
