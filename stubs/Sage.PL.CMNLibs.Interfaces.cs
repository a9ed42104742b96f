// Stand-in for the host's run parameters (Sage.PL.CMNLibs.Interfaces): whether the program runs
// with a user interface.
namespace Sage.PL.CMNLibs.Interfaces
{
    public interface ICMNLibsRunParams
    {
        bool UIAllowed { get; }
    }

    public class CMNLibsRunParams : ICMNLibsRunParams
    {
        public bool UIAllowed { get; set; }
    }
}
