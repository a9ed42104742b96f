/*
 * Class implementing IApplicationRootUserSettings; its body declares no members.
 */
using Sage.PL.Common.Interfaces.UserSettings;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class FkApplicationRootUserSettings : IApplicationRootUserSettings
    {
    }
}
