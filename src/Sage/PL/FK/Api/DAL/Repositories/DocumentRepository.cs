/*
 * Looks up one document by its KSeF guid with an untracked query on a short-lived context.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repozytorium dokumentów.
    /// </summary>
    public class DocumentRepository : IDocumentRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public DocumentRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public DocumentDTO ReadDocumentByKsefGuid(Guid ksefGuid)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            // Null when no document carries the guid; with several matches, one of them, in no set
            // order.
            return db.Documents.AsNoTracking().FirstOrDefault(d => d.KsefGuid == ksefGuid);
        }
    }
}
