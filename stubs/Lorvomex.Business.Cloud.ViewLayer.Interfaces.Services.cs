// Stand-in for the host's cloud e-declarations (Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services):
// the list of e-declarations kept in the cloud, which the cloud part of the host shows; it counts
// the times the list was asked for.
namespace Lorvomex.Business.Cloud.ViewLayer.Interfaces.Services
{
    public interface ICloudEDeclarationsUIService
    {
        void ShowCloudEDeclarationsList();
    }

    public class CloudEDeclarationsUIService : ICloudEDeclarationsUIService
    {
        public int ListsShown { get; private set; }

        public void ShowCloudEDeclarationsList()
        {
            ListsShown++;
        }
    }
}
