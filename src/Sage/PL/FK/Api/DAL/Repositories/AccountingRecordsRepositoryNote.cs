/*
 * Reads the note of one accounting record: the first Notes row with type 15 and idExt equal to the
 * record id, or null when none matches. Each call opens and disposes its own context and reads
 * without tracking.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Notatki do zapisów na kontach: wiersze notatek typu 15, wskazywane przez id zapisu.
    /// </summary>
    public class AccountingRecordsRepositoryNote : IAccountingRecordsRepositoryNote
    {
        private const short AccountingRecordNoteTypeId = 15;

        private readonly IConnectionStringProvider _connectionStringProvider;

        public AccountingRecordsRepositoryNote(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public NotesDTO ReadNote(int accountingRecordId)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // No ordering is applied, so if several rows match, which one comes back is not fixed.
            return db.Notes.AsNoTracking().FirstOrDefault(n => n.typ == AccountingRecordNoteTypeId && n.idExt == accountingRecordId);
        }
    }
}
