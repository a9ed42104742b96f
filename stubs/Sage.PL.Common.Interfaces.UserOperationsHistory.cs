// Stand-in for the host's Sage.PL.Common.Interfaces.UserOperationsHistory contracts.
namespace Sage.PL.Common.Interfaces.UserOperationsHistory
{
    public interface IUserOperationsHistoryObjectDetailsUIService
    {
    }
}
