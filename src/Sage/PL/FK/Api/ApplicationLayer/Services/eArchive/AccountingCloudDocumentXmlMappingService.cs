namespace Sage.PL.FK.Api.ApplicationLayer.Services.eArchive
{
    public class AccountingCloudDocumentXmlMappingService
    {
    }
}
