// Stand-in for the host's Sage.PL.Common.Interfaces.UserSettings contracts.
namespace Sage.PL.Common.Interfaces.UserSettings
{
    public interface IApplicationRootUserSettings
    {
    }
}
