/*
 * Implements ICloudDocumentRootNameProvider with a class body that declares no members.
 */
using Symfonia.Business.Cloud.Interfaces.Providers;

namespace Sage.PL.FK.Api.ApplicationLayer.Providers
{
    public class FKCloudDocumentRootNameProvider : ICloudDocumentRootNameProvider
    {
    }
}
