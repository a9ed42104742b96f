// Stand-in for the host's Prism.Events contracts.
namespace Prism.Events
{
    public interface IEventAggregator
    {
    }

    public class PubSubEvent<T>
    {
    }
}
