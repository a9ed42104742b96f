// Stand-in for the host's Sage.PL.Common.Wpf.Services contracts.
namespace Sage.PL.Common.Wpf.Services
{
    public class GlobalResourcesManager
    {
    }
}
