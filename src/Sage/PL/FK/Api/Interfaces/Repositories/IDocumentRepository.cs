using System;
using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repozytorium dokumentów.
    /// </summary>
    public interface IDocumentRepository
    {
        /// <summary>
        /// Dokument zaksięgowany z faktury KSeF o identyfikatorze ksefGuid; null, gdy go nie ma.
        /// </summary>
        DocumentDTO ReadDocumentByKsefGuid(Guid ksefGuid);
    }
}
