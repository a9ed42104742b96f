/*
 * Reads, changes the state of, and deletes declarations by id, each call opening and disposing its
 * own EF Core context. One implementation serves both repository interfaces.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.JPK_SF.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Deklaracje w tabeli Declarations.
    /// </summary>
    public class DeclarationsRepository : IDeclarationRepository, IDeclarationsRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public DeclarationsRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public Declaration GetDeclaration(int id)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Null when no row has the id; throws if more than one does.
            return db.Declarations.AsNoTracking().SingleOrDefault(d => d.Id == id);
        }

        public void SaveState(int id, int state)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Find returns a tracked entity, so saving writes the new State; an unknown id yields
            // null and the assignment throws.
            db.Declarations.Find(id).State = state;
            db.SaveChanges();
        }

        public void DeleteDeclaration(int id)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // An unknown id passes null to Remove, which throws before anything is saved.
            db.Declarations.Remove(db.Declarations.Find(id));
            db.SaveChanges();
        }
    }
}
