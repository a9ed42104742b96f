using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna notatki do zapisu na koncie: notatka typu 15 wskazywana przez id
    /// zapisu, ważna w polu 2, zwykła w polu 1.
    /// </summary>
    public class AccountNoteDataOperationsUIService : IDataOperationsService
    {
        private const short AccountingRecordNoteTypeId = 15;

        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IConnectionStringProvider _connectionStringProvider;

        public AccountNoteDataOperationsUIService(IMetadataDTOFactory metadataDTOFactory, IConnectionStringProvider connectionStringProvider)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// A new array is built on every read, so callers may change it without affecting others.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "AccountNote".JoinWithRoot()
                };
            }
        }

        /// <summary>
        /// Stores the note the dialog returns for its record, creating or updating the record's
        /// note; an emptied note is removed. A note naming no record (an account's, say) is left to
        /// its dialog.
        /// </summary>
        public OperationResult Save(ExecuteOperationArgs args)
        {
            var accountNote = _metadataDTOFactory.CreateFromData<AccountNote>(args.Data);
            var recordId = accountNote.RecordId.Value;
            using var db = new FKDbContext(_connectionStringProvider);
            if (recordId <= 0 || !db.AccountingRecords.Any(r => r.Id == recordId))
            {
                return new OperationResult();
            }

            var note = db.Notes.FirstOrDefault(n => n.typ == AccountingRecordNoteTypeId && n.idExt == recordId);
            if (string.IsNullOrWhiteSpace(accountNote.NoteDescription.Value))
            {
                if (note != null)
                {
                    db.Notes.Remove(note);
                }
            }
            else
            {
                note = note ?? db.Notes.Add(new NotesDTO { typ = AccountingRecordNoteTypeId, idExt = recordId }).Entity;
                note.dane = accountNote.NoteDescription.Value;
                note.pole = (short)(accountNote.IsImportantNote.Value ? 2 : 1);
            }

            db.SaveChanges();
            return new OperationResult();
        }
    }
}
