namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    public class AccountNoteDataOperationsUIService
    {
    }
}
