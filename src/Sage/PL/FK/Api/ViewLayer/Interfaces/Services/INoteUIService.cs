/*
 * Declares one call that shows a declaration's note dialog, identified by type name, period and
 * id.
 */
namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface INoteUIService
    {
        void ShowDeclarationNoteDialog(string typeDeclarationName, string period, int declarationId);
    }
}
