// Stand-in for the host's user login service (Sage.PL.Users.Interfaces.Services).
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
}
