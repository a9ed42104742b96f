// Stand-in for the host's Sage.PL.Common.Module.Helpers contracts.
namespace Sage.PL.Common.Module.Helpers
{
    public class MethodExtensionForSideBarsPluginsRegistration
    {
    }
}
