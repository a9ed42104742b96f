namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    public class CIT_ST_DeclarationDataOperationsService
    {
    }
}
