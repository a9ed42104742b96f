using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repozytorium dokumentów.
    /// </summary>
    public class DocumentRepository : IDocumentRepository
    {
    }
}
