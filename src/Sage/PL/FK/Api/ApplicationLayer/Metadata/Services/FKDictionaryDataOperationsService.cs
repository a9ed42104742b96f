namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    public class FKDictionaryDataOperationsService
    {
    }
}
