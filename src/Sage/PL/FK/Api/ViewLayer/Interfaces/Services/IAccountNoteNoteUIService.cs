/*
 * Declares one call that shows a note dialog for an accounting record and returns its popup
 * result.
 */
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IAccountNoteNoteUIService
    {
        PopupServiceResult ShowNoteDialog(int accountingRecordId, string data);
    }
}
