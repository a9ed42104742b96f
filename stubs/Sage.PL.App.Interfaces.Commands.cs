// Stand-in for the host's Sage.PL.App.Interfaces.Commands contracts.
namespace Sage.PL.App.Interfaces.Commands
{
    public class CommandWrapperPluginValueSource
    {
    }
}
