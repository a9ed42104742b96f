// Stand-in for the host application's contracts (Sage.PL.App.Interfaces): the running application's
// information and the unique element that owns a request or a message.
namespace Sage.PL.App.Interfaces
{
    public interface IUniqueElement
    {
    }

    public interface IApplicationInfo
    {
    }

    public class ApplicationInfo : IApplicationInfo
    {
    }
}
