// Stand-in for the host's user login service and permissions manager (Sage.PL.Users.Interfaces.Services):
// the logged-on user and the log-on and log-off events, and the access rights the host grants.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Sage.PL.Users.Interfaces.Services
{
    /// <summary>
    /// A user of the program.
    /// </summary>
    public class User
    {
        public string Name { get; set; }
    }

    public interface ILoginService
    {
        event CancelEventHandler UserLoggingOff;

        event EventHandler UserLoggedOn;

        event EventHandler UserLoggedOff;

        User CurrentUser { get; }

        bool IsUserLoggedOn();
    }

    public class LoginService : ILoginService
    {
        public event CancelEventHandler UserLoggingOff;

        public event EventHandler UserLoggedOn;

        public event EventHandler UserLoggedOff;

        public User CurrentUser { get; private set; }

        public bool IsUserLoggedOn()
        {
            return CurrentUser != null;
        }

        public void LogOn(User user)
        {
            CurrentUser = user;
            UserLoggedOn?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks the listeners before the user logs off; answers false when one of them cancels.
        /// </summary>
        public bool LogOff()
        {
            var args = new CancelEventArgs();
            UserLoggingOff?.Invoke(this, args);
            if (args.Cancel)
            {
                return false;
            }

            CurrentUser = null;
            UserLoggedOff?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }

    public interface IPermissionsManager
    {
        bool SafeVerifyAccess(string access);

        bool VerifyAccess(User user, string[] accesses);
    }

    /// <summary>
    /// Grants exactly the access strings the host was told to grant, to a logged-on user.
    /// </summary>
    public class PermissionsManager : IPermissionsManager
    {
        public HashSet<string> Granted { get; } = new HashSet<string>();

        public bool SafeVerifyAccess(string access)
        {
            return Granted.Contains(access);
        }

        public bool VerifyAccess(User user, string[] accesses)
        {
            return user != null && accesses.All(Granted.Contains);
        }
    }

    public interface ILogoutService
    {
    }
}
