/*
 * Shows a popup for editing the free-text note attached to one declaration and saves the result.
 * The stored note is read by declaration id, or a new empty one is prepared if there is none. Its
 * text and a heading built from the declaration name and period go into an XML document that seeds
 * the popup. After OK, the edited text is read back from the popup's XML. Only a changed text is
 * created, updated or deleted in the repository and then announced as a modification.
 */
using JetBrains.Annotations;
using Sage.PL.App.Interfaces.BasUpdate;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.ApplicationLayer.Metadata.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Sage.PL.FK.Api.Module.Properties;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Views;
using Sage.PL.Navigation.Interfaces;
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using IOSSProcedureDataService = Sage.PL.FK.Api.Interfaces.Services.IOSSProcedureDataService;

namespace Sage.PL.FK.Api.Module.UIServices
{
    public class NoteUIService : INoteUIService
    {
        /// <summary>
        /// Fixed type and field values given to every note this class creates for a declaration
        /// that has none yet.
        /// </summary>
        private const short DeclarationTypeId = 86;
        private const short DeclarationNoteColumnNumber = 9998;
        /// <summary>
        /// Type name under which a changed note is published to update subscribers.
        /// </summary>
        private const string NoteDTOTypeName = "AMText";

        private readonly IShellNavigator2 shellNavigator;
        private readonly IOSSProcedureDataService ossProcedureDataService;
        private readonly IECBCurrencyRatesRepository ecbCurrencyRatesRepository;
        private readonly IDeclarationDataRepository _declarationDataRepository;
        private readonly IPopupUIService _popupUIService;
        private IBasUpdateSubscription _basUpdateSubscription;

        public NoteUIService(
            [NotNull] IPopupUIService popupUIService,
            [NotNull] IBasUpdateSubscription basUpdateSubscription,
            [NotNull] IDeclarationDataRepository declarationDataRepository,
            [NotNull] IShellNavigator2 shellNavigator,
            [NotNull] IOSSProcedureDataService ossProcedureDataService,
            [NotNull] IECBCurrencyRatesRepository ecbCurrencyRatesRepository)
        {
            this.shellNavigator = shellNavigator;
            this.ossProcedureDataService = ossProcedureDataService;
            this.ecbCurrencyRatesRepository = ecbCurrencyRatesRepository;

            _popupUIService = popupUIService;
            _declarationDataRepository = declarationDataRepository;
            _basUpdateSubscription = basUpdateSubscription;
        }

        public void ShowDeclarationNoteDialog(
            string typeDeclarationName,
            string period,
            int declarationId)
        {
            var isNewNote = false;
            var noteDTO = this._declarationDataRepository.ReadDeclarationNoteByIdExt(declarationId);

            // No stored note: a blank one is prepared but not saved. isNewNote makes ChangeNote
            // create it later, and only if the user enters text.
            if (noteDTO == null)
            {
                noteDTO = new NotesDTO
                {
                    typ = DeclarationTypeId,
                    rokId = 0,
                    pole = DeclarationNoteColumnNumber,
                    idExt = declarationId,
                    dane = "",
                };
                isNewNote = true;
            }

            // note keeps the text as it was before editing, with null turned into "", so the
            // comparison after OK catches any change.
            var note = noteDTO.dane;
            // Ustawiamy note z nowej notatki
            if (!string.IsNullOrEmpty(noteDTO.dane) && noteDTO != null)
            {
                note = noteDTO.dane;
            }
            else
            {
                note = "";
            }

            var declarationPrefix = "";

            // The comparison is case-sensitive. A name containing "Zaliczka" gets no prefix and
            // any other gets "Deklaracja: ", e.g. name "X" and period "P" give the heading
            // "Deklaracja: X za: P".
            if (typeDeclarationName.Contains("Zaliczka"))
            {
                declarationPrefix = "";
            }
            else
            {
                declarationPrefix = "Deklaracja: ";
            }

            var initialData = CreateInitialData(typeDeclarationName, period, noteDTO, declarationPrefix);
            var metadata = Resources.DeclarationsNotePopUpMetaData;
            var ui = Resources.DeclarationsNotePopUpUI;

            // Only an OK button is offered. The popup's fields and layout come from the two
            // resource metadata strings, and the dialog is 400 by 300.
            var popupResult = this._popupUIService.Show(new PopupServiceArgs()
            {
                DataMetadata = metadata,
                UiMetadata = ui,
                PossibleButtons = PossibleResults.Ok,
                DataOperationsService = new DeclarationNoteDataOperationsService(),
                InitialData = initialData
            }, new PopupServicePresentationArgs
            {
                Title = "Notatka",
                Height = 300,
                Width = 400,
                LayoutType = Sage.PL.App.Interfaces.Enums.WindowLayoutType.Dialog_CanMaximizeMinimize
            });

            if (popupResult.OperationResult == MessageResult.Ok)
            {
                if (popupResult.ResultData != null)
                {
                    GetXmlValue(popupResult, noteDTO);
                    // An equal text, including a blank note left blank, skips both the database
                    // write and the publication.
                    if (note != noteDTO.dane)
                    {
                        ChangeNote(isNewNote, noteDTO);
                        // Published with the note's id after saving, so subscribers are told
                        // Modify for a create or a delete as well.
                        this._basUpdateSubscription.Publish(NoteDTOTypeName, noteDTO.id, Sage.PL.App.Interfaces.BasUpdate.OperationType.Modify);
                    }
                }
            }
        }

        /// <summary>
        /// Usuwa ze stringu wszystkie znaki niedozwolone w XML.
        /// </summary>
        /// <param name="text">Tekst do oczyszczenia.</param>
        /// <returns>Tekst zawierający wyłącznie poprawne znaki XML.</returns>
        private string RemoveInvalidXmlChars(string text)
        {
            // A character outside the basic plane is a surrogate pair, kept when both its halves
            // stand together.
            return new string(text.Where((ch, i) => XmlConvert.IsXmlChar(ch)
                || i + 1 < text.Length && XmlConvert.IsXmlSurrogatePair(text[i + 1], ch)
                || i > 0 && XmlConvert.IsXmlSurrogatePair(ch, text[i - 1])).ToArray());
        }

        /// <summary>
        /// Tworzy szbalon wypełniony danymi wejściowymi.
        /// </summary>
        /// <param name="typeDeclarationName">Nazwa typu deklaracji.</param>
        /// <param name="period">Okres deklaracji.</param>
        /// <param name="noteDTO">Notatka.</param>
        /// <param name="declarationPrefix">Prefiks rodzaju deklaracji.</param>
        /// <returns>XML z nazwą deklaracji oraz treścią notatki.</returns>
        private string CreateInitialData(string typeDeclarationName, string period, NotesDTO noteDTO, string declarationPrefix)
        {
            var validString = string.Empty;

            try
            {
                // VerifyXmlChars returns the text unchanged when it is valid and throws
                // XmlException otherwise, so invalid text is cleaned only in that case. A note
                // without text starts empty.
                validString = XmlConvert.VerifyXmlChars(noteDTO.dane ?? string.Empty);
            }
            catch (XmlException)
            {
                // Reached only when dane holds text with invalid characters, so it is not null
                // here; those characters are dropped, not escaped.
                validString = RemoveInvalidXmlChars(noteDTO.dane);
            }

            // Builds a DeclarationNote root with DeclarationName and Note children. GetXmlValue
            // reads the Note element under the same root, so the element names in the two methods
            // have to stay in step.
            var startData = new XDocument(
                new XElement(
                    "DeclarationNote",
                        new XElement("DeclarationName", declarationPrefix +  typeDeclarationName + " za: " + period),
                        new XElement("Note", validString)));

            return startData.ToString();
        }

        /// <summary>
        /// Pobiera wartości końcowe z metadanych.
        /// </summary>
        /// <param name="result">Metadane.</param>
        /// <param name="note">Notatka, do której zapisywana jest treść.</param>
        private void GetXmlValue(
            PopupServiceResult result,
            NotesDTO note)
        {
            // Expects the popup's result to be well-formed XML with a DeclarationNote root and a
            // Note child. If an element is missing, Element returns null and the Value access
            // throws.
            var resultDoc = XDocument.Parse(result.ResultData).Element("DeclarationNote").Element("Note");
            note.dane = resultDoc.Value;
        }

        /// <summary>
        /// Picks the repository operation for an edited note: create for a note not yet stored,
        /// delete for a stored one whose text is now blank, update otherwise.
        /// </summary>
        private void ChangeNote(bool isNewNote, NotesDTO note)
        {
            // Jeżeli notatki nie było, musimy dodać notatkę do DB.
            if (isNewNote)
            {
                this._declarationDataRepository.CreateDeclarationNote(note);
            }
            else
            {
                // Sprawdzamy czy wartpść jest null, nullOrEmpty lub nullOrWhitespace
                if (string.IsNullOrWhiteSpace(note.dane) | string.IsNullOrEmpty(note.dane))
                {
                    // Sprawdzamy czy istnieje taka notatka w DB
                    var result = _declarationDataRepository.ReadDeclarationNoteByIdExt(note.idExt);
                    if (!string.IsNullOrWhiteSpace(result.dane) | !string.IsNullOrEmpty(result.dane))
                    {
                        // Tak - czyścimy
                        _declarationDataRepository.DeleteDeclarationNote(note);
                    }
                }
                else if (!isNewNote)
                {
                    _declarationDataRepository.UpdateDeclarationNote(note);
                }
            }
        }
    }
}
