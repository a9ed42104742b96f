// Stand-in for the host's user login service and permissions manager (Sage.PL.Users.Interfaces.Services).
using System.Collections.Generic;
using System.ComponentModel;

namespace Sage.PL.Users.Interfaces.Services
{
    public interface ILoginService
    {
        event CancelEventHandler UserLoggingOff;
    }

    public class LoginService : ILoginService
    {
        public event CancelEventHandler UserLoggingOff;

        /// <summary>
        /// Asks the listeners before the user logs off; answers false when one of them cancels.
        /// </summary>
        public bool LogOff()
        {
            var args = new CancelEventArgs();
            UserLoggingOff?.Invoke(this, args);
            return !args.Cancel;
        }
    }

    public interface IPermissionsManager
    {
        bool SafeVerifyAccess(string access);
    }

    /// <summary>
    /// Grants exactly the access strings the host was told to grant.
    /// </summary>
    public class PermissionsManager : IPermissionsManager
    {
        public HashSet<string> Granted { get; } = new HashSet<string>();

        public bool SafeVerifyAccess(string access)
        {
            return Granted.Contains(access);
        }
    }

    public interface ILogoutService
    {
    }
}
