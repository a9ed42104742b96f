// Stand-in for the host's Symfonia.Business.Cloud.Interfaces.Services.Permissions contracts.
namespace Symfonia.Business.Cloud.Interfaces.Services.Permissions
{
    public interface IOperationPermissionCheckerService
    {
    }
}
