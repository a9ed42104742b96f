/*
 * Reads, creates, updates and deletes declaration note rows, each call on a fresh EF Core context.
 * Read, update and delete locate rows through one shared filter on type, field and idExt, while
 * create stores the note exactly as given. Update and delete act on every matching row.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Notatki do deklaracji: wiersze notatek typu 86 w polu 9998, wskazywane przez idExt
    /// deklaracji.
    /// </summary>
    public class DeclarationDataRepository : IDeclarationDataRepository
    {
        private const short DeclarationTypeId = 86;
        private const short DeclarationNoteColumnNumber = 9998;

        private readonly IConnectionStringProvider _connectionStringProvider;

        public DeclarationDataRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public NotesDTO ReadDeclarationNoteByIdExt(int idExt)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Untracked read; null when no note matches the filter.
            return DeclarationNotes(db, idExt).AsNoTracking().FirstOrDefault();
        }

        public void CreateDeclarationNote(NotesDTO note)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Stored as passed: unless its typ, pole and idExt fit the filter, the other methods
            // will not find it.
            db.Notes.Add(note);
            db.SaveChanges();
        }

        public void UpdateDeclarationNote(NotesDTO note)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // These rows are tracked, so setting dane marks them modified; with no match
            // SaveChanges writes nothing.
            foreach (var stored in DeclarationNotes(db, note.idExt))
            {
                stored.dane = note.dane;
            }

            db.SaveChanges();
        }

        public void DeleteDeclarationNote(NotesDTO note)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Only the passed note's idExt picks the rows; its other fields are ignored.
            db.Notes.RemoveRange(DeclarationNotes(db, note.idExt));
            db.SaveChanges();
        }

        /// <summary>
        /// Returns a composable query, so each caller runs it on its own context.
        /// </summary>
        private static IQueryable<NotesDTO> DeclarationNotes(FKDbContext db, int idExt)
        {
            return db.Notes.Where(n => n.typ == DeclarationTypeId && n.pole == DeclarationNoteColumnNumber && n.idExt == idExt);
        }
    }
}
