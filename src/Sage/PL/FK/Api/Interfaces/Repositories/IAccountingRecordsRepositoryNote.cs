using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Notatki do zapisów na kontach.
    /// </summary>
    public interface IAccountingRecordsRepositoryNote
    {
        NotesDTO ReadNote(int accountingRecordId);
    }
}
