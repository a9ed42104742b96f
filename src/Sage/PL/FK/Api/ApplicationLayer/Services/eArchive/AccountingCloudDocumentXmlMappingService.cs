/*
 * Class implementing ICloudDocumentXmlMappingService; its body declares no members.
 */
using Symfonia.Business.Cloud.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services.eArchive
{
    public class AccountingCloudDocumentXmlMappingService : ICloudDocumentXmlMappingService
    {
    }
}
