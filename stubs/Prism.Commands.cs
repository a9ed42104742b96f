// Stand-in for the host's Prism.Commands contracts.
namespace Prism.Commands
{
    public class DelegateCommand
    {
    }

    public class DelegateCommand<T>
    {
    }
}
