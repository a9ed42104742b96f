using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.Interfaces
{
    /// <summary>
    /// Deklaracje zapisane w bazie.
    /// </summary>
    public interface IDeclarationRepository
    {
        /// <summary>
        /// Deklaracja o identyfikatorze id; null, gdy jej nie ma.
        /// </summary>
        Declaration GetDeclaration(int id);

        void SaveState(int id, int state);

        void DeleteDeclaration(int id);
    }
}
