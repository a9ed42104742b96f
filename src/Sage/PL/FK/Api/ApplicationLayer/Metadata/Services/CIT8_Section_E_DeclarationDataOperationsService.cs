namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    public class CIT8_Section_E_DeclarationDataOperationsService
    {
    }
}
