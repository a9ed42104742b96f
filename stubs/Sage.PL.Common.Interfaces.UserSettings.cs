// Stand-in for the host's user settings (Sage.PL.Common.Interfaces.UserSettings).
namespace Sage.PL.Common.Interfaces.UserSettings
{
    public interface IApplicationRootUserSettings
    {
    }
}
