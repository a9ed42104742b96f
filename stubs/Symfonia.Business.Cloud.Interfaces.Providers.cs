// Stand-in for the host's cloud providers (Symfonia.Business.Cloud.Interfaces.Providers).
namespace Symfonia.Business.Cloud.Interfaces.Providers
{
    public interface ICloudDocumentRootNameProvider
    {
    }
}
