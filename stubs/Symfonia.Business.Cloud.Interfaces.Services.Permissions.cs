// Stand-in for the host's cloud permissions (Symfonia.Business.Cloud.Interfaces.Services.Permissions).
namespace Symfonia.Business.Cloud.Interfaces.Services.Permissions
{
    public interface IOperationPermissionCheckerService
    {
    }

    public class OperationPermissionCheckerService : IOperationPermissionCheckerService
    {
    }
}
