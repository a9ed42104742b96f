namespace Sage.PL.FK.Api.ApplicationLayer.Providers
{
    public class FKCloudDocumentRootNameProvider
    {
    }
}
