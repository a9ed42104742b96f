/*
 * Opens a note dialog for one accounting record. ShowNoteDialog reads the stored note through the
 * note repository, or builds a default empty one when none is stored. CreateInitialData then turns
 * that note and the caller's text into an XML string. That string, the "AccountNote" data and UI
 * metadata and the window settings go to the popup service, which opens a single-instance dialog
 * offering only OK; its result is returned unchanged. Note text that XML cannot hold is cleaned by
 * RemoveInvalidXmlChars before it enters the document.
 */
using Repositories = Sage.PL.FK.Api.Interfaces.Repositories;
using Services = Sage.PL.Common.Metadata.API.Services;
using ViewLayerServices = Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Repos = Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using System.Linq;
using System.Xml.Linq;
using Unity;

namespace Sage.PL.FK.Api.Module.UIServices
{
    public class AccountNoteUIService : ViewLayerServices.IAccountNoteNoteUIService
    {
        private readonly Repositories.IAccountingRecordsRepository _accountingRecordsRepository;
        private readonly Services.IPopupUIService _popupUIService;
        private readonly Services.IDataMetadataService _dataMetadataService;
        private readonly Repos.IUIMetadataRepository _uiMetadataRepository;
        private readonly Unity.IUnityContainer _unityContainer;
        private readonly Repositories.IAccountingRecordsRepositoryNote _accountingRecordsRepositoryNote;

        public AccountNoteUIService(
            Services.IPopupUIService popupUIService,
            Repositories.IAccountingRecordsRepository accountingRecordsRepository,
            Services.IDataMetadataService dataMetadataService,
            Repos.IUIMetadataRepository uiMetadataRepository,
            Unity.IUnityContainer unityContainer,
            Repositories.IAccountingRecordsRepositoryNote accountingRecordsRepositoryNote)
        {
            this._popupUIService = popupUIService;
            this._accountingRecordsRepository = accountingRecordsRepository;
            this._dataMetadataService = dataMetadataService;
            this._uiMetadataRepository = uiMetadataRepository;
            this._unityContainer = unityContainer;
            this._accountingRecordsRepositoryNote = accountingRecordsRepositoryNote;
        }

        /// <summary>
        /// accountingRecordId selects the note and, through idExt, becomes RecordId in the dialog
        /// data. data is placed as it is into the Details element.
        /// </summary>
        public PopupServiceResult ShowNoteDialog(int accountingRecordId, string data)
        {
            var noteDTO = this._accountingRecordsRepositoryNote.ReadNote(accountingRecordId);
            if (noteDTO == null)
            {
                // Default for a record with no stored note: pole 1 makes IsImportantNote false,
                // idExt keeps RecordId equal to the requested id, and an empty dane gives an empty
                // description.
                noteDTO = new BusinessLayer.Entities.NotesDTO()
                {
                    typ = 15,
                    rokId = 0,
                    pole = 1,
                    idExt = accountingRecordId,
                    dane = ""
                };
            }

                var initialData = this.CreateInitialData(data, noteDTO);

            var serviceFactory = _unityContainer.Resolve<Services.IServiceFactory>();
            // The same "AccountNote" key is used for both data and UI metadata, and it matches the
            // root element name that CreateInitialData builds.
            var dataMetadataXml = this._dataMetadataService.GetDataMetadataXml("AccountNote");
            return this._popupUIService.Show(new PopupServiceArgs
            {
                DataMetadata = dataMetadataXml,
                UiMetadata = this._uiMetadataRepository.GetUIMetadata("AccountNote"),
                PossibleButtons = Sage.PL.Common.Interfaces.PossibleResults.OK,
                InitialData = initialData
            }, new PopupServicePresentationArgs
            {
                Title = "Notatka",
                Name = "Notatka",
                LayoutType = Sage.PL.App.Interfaces.Enums.WindowLayoutType.Toast,
                WindowType = Sage.PL.Common.Metadata.API.Enums.WindowType.Dialog,
                Width = 500,
                Height = 340,
                IsSingleInstanceWindow = true
            });
        }

        private string CreateInitialData(string data, BusinessLayer.Entities.NotesDTO noteDTO)
        {
            string noteDescription;
            // XElement throws on characters XML forbids, so stored note text is checked first and
            // stripped only when it fails. A note without text starts empty.
            try
            {
                noteDescription = System.Xml.XmlConvert.VerifyXmlChars(noteDTO.dane ?? string.Empty);
            }
            catch (System.Xml.XmlException)
            {
                noteDescription = RemoveInvalidXmlChars(noteDTO.dane);
            }

            bool isImportantNote = false;
            // Only pole 2 sets the flag; the default 1 and any other value leave it false.
            if (noteDTO.pole == 2) //czerwona
            {
                isImportantNote = true;
            }

            // Example: data "abc", note text "hello", idExt 7 and pole 2 give a root AccountNote
            // with Details "abc", NoteDescription "hello", RecordId 7 and IsImportantNote "True",
            // since bool.ToString yields "True" or "False". The document is returned as indented
            // text.
            return new XDocument(
               new XElement("AccountNote",
                   new XElement("Details", data),
                   new XElement("NoteDescription", noteDescription),
                   new XElement("RecordId", noteDTO.idExt),
                   new XElement("IsImportantNote", isImportantNote.ToString())
               )).ToString();
        }

        private string RemoveInvalidXmlChars(string text)
        {
            // Filters by single UTF-16 code unit; a half of a surrogate pair is kept when the other
            // half stands beside it.
            return new string(text.Where((ch, i) => System.Xml.XmlConvert.IsXmlChar(ch)
                || i + 1 < text.Length && System.Xml.XmlConvert.IsXmlSurrogatePair(text[i + 1], ch)
                || i > 0 && System.Xml.XmlConvert.IsXmlSurrogatePair(ch, text[i - 1])).ToArray());
        }
    }
}
