using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna notatki do deklaracji.
    /// </summary>
    public class DeclarationNoteDataOperationsService : IDataOperationsService
    {
    }
}
