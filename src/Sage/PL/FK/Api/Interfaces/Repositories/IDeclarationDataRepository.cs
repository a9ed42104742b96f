using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Dane deklaracji: notatka do deklaracji, wskazywana przez idExt.
    /// </summary>
    public interface IDeclarationDataRepository
    {
        NotesDTO ReadDeclarationNoteByIdExt(int idExt);

        void CreateDeclarationNote(NotesDTO note);

        void UpdateDeclarationNote(NotesDTO note);

        void DeleteDeclarationNote(NotesDTO note);
    }
}
