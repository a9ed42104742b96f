using Sage.PL.Common.Interfaces.UserOperationsHistory;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    /// <summary>
    /// Declares no members of its own; the type only implements the details interface.
    /// </summary>
    public class UserOperationsHistoryDetailsUIService : IUserOperationsHistoryObjectDetailsUIService
    {
    }
}
