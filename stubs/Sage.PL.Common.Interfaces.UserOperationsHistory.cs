// Stand-in for the host's user operations history
// (Sage.PL.Common.Interfaces.UserOperationsHistory).
namespace Sage.PL.Common.Interfaces.UserOperationsHistory
{
    public interface IUserOperationsHistoryObjectDetailsUIService
    {
    }
}
