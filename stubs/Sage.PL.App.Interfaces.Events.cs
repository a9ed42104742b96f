// Stand-in for the host's Sage.PL.App.Interfaces.Events contracts.
namespace Sage.PL.App.Interfaces.Events
{
    public class UniqueFilterAppliedEvent<T>
    {
    }
}
