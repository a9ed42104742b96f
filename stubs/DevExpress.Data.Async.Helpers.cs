// Stand-in for the host's DevExpress.Data.Async.Helpers contracts.
namespace DevExpress.Data.Async.Helpers
{
    public class ReadonlyThreadSafeProxyForObjectFromAnotherThread
    {
    }
}
