/*
 * Tests the accounts-markers UI service, resolved from a TestHost container: assigning JPK KR and
 * PD markers to accounts and what ends up stored, the messages shown after an assignment, the note
 * dialog, the checks before markers are assigned, deleted or copied, and the parameters popup.
 * Each test builds its own host in a using block, so stored rows, shown messages and scripted
 * answers do not carry over between tests. The host's Messages, Popup and ValidationInfo members
 * record what the service shows and play the user through Answer delegates, which are set before
 * the service is called.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Xpf.Grid;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces.Args;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Module.UIServices;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class AccountsMarkersViewUIServiceTests
    {
        /// <summary>
        /// Expected when KR markers are cleared with the recursive flag set. It is shared by the
        /// recursive-removal test and the fifth message case, where KR1 and KR2 are empty and the
        /// delete flag is true.
        /// </summary>
        private const string RemovedWithDictionaries = "Znaczniki zostały usunięte dla zaznaczonych kont oraz kont, których analityką jest słownik/kartoteka.";

        /// <summary>
        /// Each account becomes a year-5 row whose AccountId is its position plus one, so
        /// Rows("201", "202") gives ids 1 and 2. A single account always gets id 1, which is the id
        /// the note dialog test expects to find stored.
        /// </summary>
        private static List<AccountsMarkersTreeRow> Rows(params string[] accounts)
        {
            return accounts.Select((a, i) => new AccountsMarkersTreeRow { YearId = 5, AccountId = i + 1, Account = a }).ToList();
        }

        /// <summary>
        /// Reads every stored marker row, sorted by account, as a (year, account, KR1, KR2, PD)
        /// tuple. The ids and the note fields are left out, so assertions compare only these values
        /// and do not depend on storage order.
        /// </summary>
        private static List<(short, string, string, string, string)> Stored(TestHost host)
        {
            return host.Rows<AccountMarkersDTO>().OrderBy(r => r.Account).Select(r => (r.YearId, r.Account, r.JpkMarkerKR1, r.JpkMarkerKR2, r.JpkMarkerPD)).ToList();
        }

        [Fact]
        public void Assign_CreatesTheAccountsMarkersRow_ThenUpdatesIt_KeepingMarkersNotChosen()
        {
            using var host = new TestHost();
            var service = host.Container.Resolve<IAccountsMarkersViewUIService>();

            // The first call creates the row. The result tuple is (AccountId, account, KR1, KR2,
            // PD), and a null PD stays null.
            var result = service.AssignMarkersToAccounts(Rows("201"), 1, 2, ("A.1", "B.1", null), false);
            Assert.Equal(new[] { (1, "201", "A.1", "B.1", (string)null) }, result);
            Assert.Equal(new[] { ((short)5, "201", "A.1", "B.1", (string)null) }, Stored(host));

            // A null KR2 leaves the stored B.1 in place, while A.2 replaces A.1 and PD1 is added,
            // so null means "leave as is" and not "clear".
            result = service.AssignMarkersToAccounts(Rows("201"), 1, 2, ("A.2", null, "PD1"), false);
            Assert.Equal(new[] { (1, "201", "A.2", "B.1", "PD1") }, result);
            Assert.Equal(new[] { ((short)5, "201", "A.2", "B.1", "PD1") }, Stored(host));
            // A plain assignment to exactly the selected accounts shows nothing, as in the last
            // case of the message theory.
            Assert.Empty(host.Messages.Messages);
            Assert.Empty(host.Messages.Errors);
        }

        [Fact]
        public void Assign_RecursiveRemoval_ClearsTheLowerLevelAccountsOfTheYear_AndSaysSo()
        {
            using var host = new TestHost();
            // Year 5 holds 201 with 201-1 and 201-1-5 below it, and 2010, which only shares the
            // first digits. 201-2 belongs to year 4. The two existing marker rows let the test
            // check which markers survive.
            host.Add(
                new AccountsPlanEntry { id = 1, rokId = 5, konto = "201" },
                new AccountsPlanEntry { id = 2, rokId = 5, konto = "201-1" },
                new AccountsPlanEntry { id = 3, rokId = 5, konto = "201-1-5" },
                new AccountsPlanEntry { id = 4, rokId = 5, konto = "2010" },
                new AccountsPlanEntry { id = 5, rokId = 4, konto = "201-2" },
                new AccountMarkersDTO { YearId = 5, AccountId = 2, Account = "201-1", JpkMarkerKR1 = "A.1", JpkMarkerPD = "PD1" },
                new AccountMarkersDTO { YearId = 5, AccountId = 4, Account = "2010", JpkMarkerKR1 = "A.1" });

            // Empty strings for KR1 and KR2 with the recursive flag set ask for removal. PD is
            // passed as null, so it is not touched.
            var result = host.Container.Resolve<IAccountsMarkersViewUIService>().AssignMarkersToAccounts(Rows("201"), 1, 2, (string.Empty, string.Empty, null), true);

            // Only 201 and its two lower-level accounts of the same year are affected. 2010 and
            // the year-4 account 201-2 are not.
            Assert.Equal(new[] { "201", "201-1", "201-1-5" }, result.Select(r => r.Text));
            // 201 and 201-1-5 get new rows with nothing in them. 201-1 loses KR1 but keeps PD1
            // because PD was null. The 2010 row still holds A.1.
            Assert.Equal(new[]
            {
                ((short)5, "201", (string)null, (string)null, (string)null),
                (5, "201-1", null, null, "PD1"),
                (5, "201-1-5", null, null, null),
                (5, "2010", "A.1", null, null),
            }, Stored(host));
            Assert.Equal(new[] { RemovedWithDictionaries }, host.Messages.Messages);
        }

        /// <summary>
        /// Columns are: the selected accounts, the accounts that actually got the change, the KR1,
        /// KR2 and PD values, the delete flag, and the expected error and message. The "not all"
        /// errors appear only when fewer accounts got the change and a KR1 value was passed. A
        /// PD-only removal (third case) just reports the removal. More assigned accounts than
        /// selected adds the "lower level" wording. Only the last case, an assignment matching the
        /// selection, shows nothing.
        /// </summary>
        [Theory]
        [InlineData("201,202", "201", "A", null, null, false, "Nie wszystkim zaznaczonym kontom zostały nadane znaczniki.", null)]
        [InlineData("201,202", "201", "", null, null, false, "Nie wszystkim zaznaczonym kontom zostały usunięte znaczniki.", null)]
        [InlineData("201,202", "201", null, null, "", false, null, "Znaczniki zostały usunięte dla zaznaczonych kont.")]
        [InlineData("201", "201", null, null, "", true, null, "Znaczniki zostały usunięte dla zaznaczonych kont.")]
        [InlineData("201", "201", "", "", null, true, null, RemovedWithDictionaries)]
        [InlineData("201", "201,201-1", "A", null, null, false, null, "Znaczniki zostały zapisane dla zaznaczonych kont oraz kont niższego poziomu.")]
        [InlineData("201", "201,201-1", "", null, null, false, null, "Znaczniki zostały usunięte dla zaznaczonych kont oraz kont niższego poziomu.")]
        [InlineData("201", "201", "A", null, null, false, null, null)]
        public void AssignedMessage_TellsWhatWasSavedOrRemoved_AndWhenNotAllAccountsGotIt(string selected, string assigned, string kr, string kr2, string pd, bool delete, string error, string message)
        {
            using var host = new TestHost();

            // Resolved as the concrete class, unlike the other tests, which use the interface.
            host.Container.Resolve<AccountsMarkersViewUIService>().ShowMessageForAssignedAccountsMarkers(selected.Split(','), assigned.Split(','), (kr, kr2, pd), delete);

            // A null expectation means no entry at all, so each case allows at most one error and
            // one message.
            Assert.Equal(error == null ? new string[0] : new[] { error }, host.Messages.Errors);
            Assert.Equal(message == null ? new string[0] : new[] { message }, host.Messages.Messages);
        }

        [Fact]
        public void NoteDialog_CreatesTheMarkersRow_UpdatesItKeepingMarkers_AndCancelKeepsIt()
        {
            using var host = new TestHost();
            var shown = new List<string>();
            // The answer (result, note text, important flag) the popup handler returns. It is
            // reassigned before each later call.
            var answer = (MessageResult.OK, "pierwsza", true);
            // Records the Details and NoteDescription the dialog was opened with, then writes the
            // current answer's note and importance into the returned XML.
            host.Popup.Answer = (args, presentation) =>
            {
                var data = XElement.Parse(args.InitialData);
                shown.Add((string)data.Element("Details") + "|" + (string)data.Element("NoteDescription"));
                data.Element("NoteDescription").Value = answer.Item2;
                data.Element("IsImportantNote").Value = answer.Item3.ToString();
                return new PopupServiceResult { OperationResult = answer.Item1, ResultData = data.ToString() };
            };
            var service = host.Container.Resolve<IAccountsMarkersViewUIService>();

            // No markers row exists yet, so the dialog opens with an empty note ("Konto: 201|").
            // Saving with OK creates the row that the later assertions find.
            Assert.Equal((true, "pierwsza", true), service.ShowAccountMarkerNoteDialog(5, "201", 1, "Konto: 201"));
            // Assigning markers after the note is saved must not clear it, because the next dialog
            // opens with "pierwsza".
            service.AssignMarkersToAccounts(Rows("201"), 1, 2, ("A.1", null, null), false);
            answer = (MessageResult.OK, "druga", false);
            Assert.Equal((true, "druga", false), service.ShowAccountMarkerNoteDialog(5, "201", 1, "Konto: 201"));
            answer = (MessageResult.Cancel, "trzecia", true);
            // On Cancel the method returns false along with the note still stored, "druga", not
            // the typed "trzecia".
            Assert.Equal((false, "druga", false), service.ShowAccountMarkerNoteDialog(5, "201", 1, "Konto: 201"));

            Assert.Equal(new[] { "Konto: 201|", "Konto: 201|pierwsza", "Konto: 201|druga" }, shown);
            // Exactly one row holds both the marker assigned in between and the note and flag from
            // the last OK.
            var stored = Assert.Single(host.Rows<AccountMarkersDTO>());
            Assert.Equal(((short)5, "201", 1, "A.1", "druga", false), (stored.YearId, stored.Account, stored.AccountId, stored.JpkMarkerKR1, stored.Note, stored.IsImportantNote));
        }

        [Theory]
        [InlineData(JpkMarkersType.KR, false, "Konto 202-1:")]
        [InlineData(JpkMarkersType.PD, true, null)]
        public void CheckCanAssign_RefusesAccountsUnderADictionary_OnlyForKRMarkers(JpkMarkersType type, bool expected, string shownStart)
        {
            using var host = new TestHost();
            // Stays null when the validation dialog is never opened, which is the expectation for
            // PD markers.
            IList<DataFieldMessage> shown = null;
            host.ValidationInfo.Answer = messages =>
            {
                shown = messages;
                return true;
            };
            var accounts = new[]
            {
                new AccountMarkersAvailabilityArgs { Account = "201" },
                new AccountMarkersAvailabilityArgs { Account = "202-1", HasDictionaryAncestor = true },
            };

            // For KR, the account under a dictionary makes the check fail even though the handler
            // answers true.
            Assert.Equal(expected, host.Container.Resolve<IAccountsMarkersViewUIService>().CheckCanAssignMarkersToAccountsAndShowMessages(accounts, type));

            // The message is cut to the length of the expected start, "Konto 202-1:", so only the
            // account prefix is compared. This runs only when a dialog was shown.
            Assert.Equal(shownStart, shown == null ? null : Assert.Single(shown).Message.Substring(0, shownStart.Length));
        }

        [Fact]
        public void CheckCanAssign_RefusesDictionaryElements_EvenWhenTheUserConfirms()
        {
            using var host = new TestHost();
            host.ValidationInfo.Answer = messages => true;
            var element = new AccountMarkersAvailabilityArgs { Account = "202-1", IsDictionaryElement = true };

            // A dictionary element is refused even for PD markers and even when the user confirms
            // the validation dialog.
            Assert.False(host.Container.Resolve<IAccountsMarkersViewUIService>().CheckCanAssignMarkersToAccountsAndShowMessages(new[] { element }, JpkMarkersType.PD));
        }

        [Fact]
        public void CheckCanDeleteKR_RefusesDictionaryElementsAndAccountsUnderADictionary_AllowsOthers()
        {
            using var host = new TestHost();
            var shown = new List<string>();
            host.ValidationInfo.Answer = messages =>
            {
                shown.AddRange(messages.Select(m => m.Message));
                return true;
            };
            var service = host.Container.Resolve<IAccountsMarkersViewUIService>();
            // The nodes cover a dictionary with one of its elements below it, a plain account with
            // its child, and a row flagged as lying under a dictionary.
            var dictionary = new TreeListNode { Content = new AccountsMarkersTreeRow { Account = "202", IsDictionary = AccountType.Dictionary } };
            var element = new TreeListNode { Content = new AccountsMarkersTreeRow { Account = "202-1", IsDictionaryElement = true }, ParentNode = dictionary };
            var plain = new TreeListNode { Content = new AccountsMarkersTreeRow { Account = "201" } };
            var plainChild = new TreeListNode { Content = new AccountsMarkersTreeRow { Account = "201-1" }, ParentNode = plain };
            var underDictionary = new TreeListNode { Content = new AccountsMarkersTreeRow { Account = "203-1-1", HasDictionaryAncestor = true } };

            // An empty selection passes.
            Assert.True(service.CheckCanDeleteKRMarkersAndShowMessages(new TreeListNode[0]));
            // Plain accounts and the dictionary account itself pass without any message.
            Assert.True(service.CheckCanDeleteKRMarkersAndShowMessages(new[] { plain, plainChild, dictionary }));
            Assert.Empty(shown);

            // The element and the row under a dictionary each add one message. The result is false
            // although the handler answers true.
            Assert.False(service.CheckCanDeleteKRMarkersAndShowMessages(new[] { plain, element, underDictionary }));
            Assert.Equal(2, shown.Count);
            // The messages come in this order: the one about dictionary or card-index elements
            // first, then the one about an account under a dictionary.
            Assert.Contains("elementów słownika lub kartoteki", shown[0]);
            Assert.Contains("konta znajdującego się pod słownikiem", shown[1]);
        }

        /// <summary>
        /// The first column lists one year id per row, and a year of 0 also gives that row
        /// AccountId 0. The second column lists each row's KR1 value. The expected errors are
        /// joined with "|". Two year-5 rows pass when only one of them has a KR marker. Rows of
        /// years 5 and 6 without markers report both errors, in this order.
        /// </summary>
        [Theory]
        [InlineData("", "", "Nie wybrano kont.")]
        [InlineData("5,5", "A.1,", "")]
        [InlineData("5,0", "A.1,", "Brak danych konta.")]
        [InlineData("5,6", ",", "Wybrano konta z różnych lat obrachunkowych.|Nie wybrano kont posiadających znacznik KR.")]
        public void CanCopyKRMarkers_NeedsAccountsOfOneYearWithAKRMarker(string yearsAndIds, string krMarkers, string errors)
        {
            using var host = new TestHost();
            // RemoveEmptyEntries turns "" into zero rows, which is the "no accounts chosen" case.
            var years = yearsAndIds.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(short.Parse).ToList();
            // Split without options, so "A.1," gives "A.1" and "", one marker per row.
            var markers = krMarkers.Split(',');
            var rows = years.Select((y, i) => new AccountsMarkersTreeRow { YearId = y, AccountId = y == 0 ? 0 : i + 1, Account = "20" + i, JpkMarkerKR1 = markers[i] }).ToList();

            var result = host.Container.Resolve<IAccountsMarkersViewUIService>().CanCopyKRMarkersToAccountsInBranches(rows);

            Assert.Equal(errors, string.Join("|", result.Errors));
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData(0, false)]
        [InlineData(3, true)]
        public void Parameters_OfferOnlyAssigned_WhenTheYearsJpkSettingsHaveAnArrangement(int? profitAndLossArrangement, bool offered)
        {
            using var host = new TestHost();
            // A null arrangement means no settings row at all, which the service must handle like
            // an arrangement of 0.
            if (profitAndLossArrangement != null)
            {
                host.Add(new JpkKrPdSettings { YearId = 5, ProfitAndLossArrangement = profitAndLossArrangement.Value });
            }

            PopupServiceArgs shown = null;
            // Returning null ends the popup without a result. The test only inspects what was
            // shown.
            host.Popup.Answer = (args, presentation) =>
            {
                shown = args;
                return null;
            };

            host.Container.Resolve<IAccountsMarkersViewUIService>().ShowAccountsMarkersParameters(null);

            // The checkbox is offered only when the year-5 settings exist and their
            // ProfitAndLossArrangement is not 0.
            Assert.Equal(offered, shown.ValuesDict["ShowOnlyAssignedCheckbox"]);
            Assert.Equal("AccountsMarkersParameters", XElement.Parse(shown.InitialData).Name.LocalName);
        }
    }
}
