// Stand-in for the host's Sage.PL.CMNLibs.Interfaces contracts.
namespace Sage.PL.CMNLibs.Interfaces
{
    public interface ICMNLibsRunParams
    {
    }
}
