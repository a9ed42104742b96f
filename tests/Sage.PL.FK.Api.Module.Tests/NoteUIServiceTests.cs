/*
 * Drives the note dialogs through the test host. The popup Answer callback plays the user, and the
 * NotesDTO rows and BAS update events show the outcome. Declaration notes sit under typ 86 and
 * pole 9998, with the declaration id in idExt. Account notes are read from typ 15 rows by record
 * id. The tests cover create, update and delete by emptied text, and no save on Cancel or
 * unchanged text. They also cover what data an account note dialog opens with.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Unity;
using Xunit;

namespace Sage.PL.FK.Api.Module.Tests
{
    public class NoteUIServiceTests
    {
        /// <summary>
        /// Makes the popup confirm with the given button and return its own initial XML with only
        /// the Note text replaced, so every other element goes back as the service sent it. The
        /// initial data must have a Note child under its root; otherwise Element returns null and
        /// the assignment throws.
        /// </summary>
        private static void AnswerNote(TestHost host, MessageResult button, string note)
        {
            host.Popup.Answer = (args, presentation) =>
            {
                var data = XDocument.Parse(args.InitialData);
                data.Root.Element("Note").Value = note;
                return new PopupServiceResult { OperationResult = button, ResultData = data.ToString() };
            };
        }

        [Fact]
        public void DeclarationNote_IsCreatedOnFirstConfirm_UpdatedOnNext_DeletedWhenEmptied()
        {
            using var host = new TestHost();
            var published = new List<(string, int)>();
            // Keeps the type and id of each update and drops the operation. The final check
            // therefore counts notifications and the row they name, not whether each was an
            // insert, update or delete.
            host.BasUpdate.Published += (type, id, operation) => published.Add((type, id));
            var service = host.Container.Resolve<INoteUIService>();

            AnswerNote(host, MessageResult.OK, "pierwsza");
            service.ShowDeclarationNoteDialog("VAT-7", "2024-01", 12);
            var note = Assert.Single(host.Rows<NotesDTO>());
            Assert.Equal((86, 9998, 12, "pierwsza"), (note.typ, note.pole, note.idExt, note.dane));

            AnswerNote(host, MessageResult.OK, "druga");
            service.ShowDeclarationNoteDialog("VAT-7", "2024-01", 12);
            Assert.Equal("druga", Assert.Single(host.Rows<NotesDTO>()).dane);

            // A single space counts as empty text: the row is expected to be removed, not saved
            // with whitespace.
            AnswerNote(host, MessageResult.OK, " ");
            service.ShowDeclarationNoteDialog("VAT-7", "2024-01", 12);
            Assert.Empty(host.Rows<NotesDTO>());

            // Three notifications, one per confirm including the delete. Each names the id of the
            // row created first, so the update and the delete act on that same row.
            Assert.Equal(new[] { ("AMText", note.id), ("AMText", note.id), ("AMText", note.id) }, published);
        }

        /// <summary>
        /// Two ways of leaving the note alone: Cancel with changed text, and OK with the text
        /// already stored. Either way the row must stay as it was and no update may be published.
        /// </summary>
        [Theory]
        [InlineData(MessageResult.Cancel, "zmieniona")]
        [InlineData(MessageResult.OK, "stara")]
        public void DeclarationNote_IsNotSaved_OnCancelOrWithoutChange(MessageResult button, string answered)
        {
            using var host = new TestHost();
            host.Add(new NotesDTO { typ = 86, pole = 9998, idExt = 3, dane = "stara" });
            var published = 0;
            host.BasUpdate.Published += (type, id, operation) => published++;

            AnswerNote(host, button, answered);
            host.Container.Resolve<INoteUIService>().ShowDeclarationNoteDialog("VAT-7", "2024-01", 3);

            Assert.Equal("stara", Assert.Single(host.Rows<NotesDTO>()).dane);
            Assert.Equal(0, published);
        }

        [Fact]
        public void DeclarationNote_StoredWithoutText_OpensEmpty_AndTakesTheNewText()
        {
            using var host = new TestHost();
            // Stored null text must open as an empty note, and OK must update this row in place,
            // since Assert.Single rules out a second row.
            host.Add(new NotesDTO { typ = 86, pole = 9998, idExt = 3, dane = null });

            AnswerNote(host, MessageResult.OK, "nowa");
            host.Container.Resolve<INoteUIService>().ShowDeclarationNoteDialog("VAT-7", "2024-01", 3);

            Assert.Equal("nowa", Assert.Single(host.Rows<NotesDTO>()).dane);
        }

        /// <summary>
        /// 'VAT-7' is shown with the 'Deklaracja: ' prefix and 'Zaliczka CIT' without it; both are
        /// followed by ' za: ' and the period.
        /// </summary>
        [Theory]
        [InlineData("VAT-7", "Deklaracja: VAT-7 za: 2024-01")]
        [InlineData("Zaliczka CIT", "Zaliczka CIT za: 2024-01")]
        public void DeclarationNote_ShowsDeclarationName_AndOnlyOtherDeclarationsNotesAreIgnored(string typeName, string shownName)
        {
            using var host = new TestHost();
            // Neither row is a declaration note for declaration 3: the first has idExt 4, and the
            // second has typ 15 and pole 1. The dialog must therefore open with an empty Note.
            host.Add(new NotesDTO { typ = 86, pole = 9998, idExt = 4, dane = "cudza" }, new NotesDTO { typ = 15, pole = 1, idExt = 3, dane = "zapis" });
            XElement shown = null;
            host.Popup.Answer = (args, presentation) =>
            {
                shown = XElement.Parse(args.InitialData);
                return new PopupServiceResult { OperationResult = MessageResult.Cancel };
            };

            host.Container.Resolve<INoteUIService>().ShowDeclarationNoteDialog(typeName, "2024-01", 3);

            Assert.Equal(shownName, (string)shown.Element("DeclarationName"));
            Assert.Equal(string.Empty, (string)shown.Element("Note"));
        }

        [Fact]
        public void AccountNote_ShowsStoredNote_WithoutForbiddenCharacters_AndImportantForPole2()
        {
            using var host = new TestHost();
            // The stored text holds the control character U+0001, which must be stripped from the
            // dialog data, leaving 'ab'.
            host.Add(new NotesDTO { typ = 15, pole = 2, idExt = 7, dane = "a\u0001b" });
            host.DataMetadata.DataMetadata["AccountNote"] = "<Fields />";
            host.UIMetadata.UIMetadata["AccountNote"] = "<DialogBoxUIMetaData />";
            PopupServiceArgs shown = null;
            host.Popup.Answer = (args, presentation) =>
            {
                shown = args;
                return new PopupServiceResult { OperationResult = MessageResult.OK };
            };
            var service = host.Container.Resolve<IAccountNoteNoteUIService>();

            Assert.Equal(MessageResult.OK, service.ShowNoteDialog(7, "Zapis: 201").OperationResult);
            var data = XElement.Parse(shown.InitialData);
            // Details is the caption passed in and RecordId is the record id. Pole 2 is what makes
            // IsImportantNote True.
            Assert.Equal(("Zapis: 201", "ab", "7", "True"), ((string)data.Element("Details"), (string)data.Element("NoteDescription"), (string)data.Element("RecordId"), (string)data.Element("IsImportantNote")));
            Assert.Equal(("<Fields />", "<DialogBoxUIMetaData />"), (shown.DataMetadata, shown.UiMetadata));

            service.ShowNoteDialog(8, "Zapis: 202");
            data = XElement.Parse(shown.InitialData);
            Assert.Equal((string.Empty, "8", "False"), ((string)data.Element("NoteDescription"), (string)data.Element("RecordId"), (string)data.Element("IsImportantNote")));

            // A pole 1 row with null text still opens with an empty description.
            host.Add(new NotesDTO { typ = 15, pole = 1, idExt = 9, dane = null });
            service.ShowNoteDialog(9, "Zapis: 203");
            Assert.Equal(string.Empty, (string)XElement.Parse(shown.InitialData).Element("NoteDescription"));
        }
    }
}
