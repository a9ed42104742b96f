// Stand-in for the host's cloud e-declarations (Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services):
// the list of e-declarations kept in the cloud, which the cloud part of the host shows.
namespace Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services
{
    public interface ICloudEDeclarationsUIService
    {
        void ShowCloudEDeclarationsList();
    }
}
