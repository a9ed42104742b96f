// Stand-in for the host's Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services contracts.
namespace Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services
{
    public interface ICloudEDeclarationsUIService
    {
    }
}
