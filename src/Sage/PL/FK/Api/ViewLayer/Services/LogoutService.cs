using Sage.PL.Users.Interfaces.Services;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    /// <summary>
    /// Declares no members beyond naming ILogoutService.
    /// </summary>
    public class LogoutService : ILogoutService
    {
    }
}
