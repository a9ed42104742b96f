/*
 * Unloads the instances held by its lifetime mediator whenever the user starts logging off, by
 * subscribing to the login service's logging-off event in the constructor.
 */
using Sage.PL.Common.Application.LifetimeManagement;
using Sage.PL.Users.Interfaces.Services;
using System.ComponentModel;

namespace Sage.PL.FK.Api.Module
{
  public class TelemetryCacheResetOnLogoff : LifetimeControlMediator
  {
    public TelemetryCacheResetOnLogoff(ILoginService loginService)
    {
      loginService.UserLoggingOff += LoginService_UserLoggingOff;
    }

    private void LoginService_UserLoggingOff(object sender, CancelEventArgs e)
    {
      UnloadCurrentInstances();
    }
  }
}
