// Stand-in for the host's Symfonia.Business.Cloud.Interfaces.Providers contracts.
namespace Symfonia.Business.Cloud.Interfaces.Providers
{
    public interface ICloudDocumentRootNameProvider
    {
    }
}
