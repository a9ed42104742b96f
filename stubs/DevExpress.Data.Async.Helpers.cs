// Stand-in for DevExpress's asynchronous data helpers (DevExpress.Data.Async.Helpers): a grid that
// reads its rows on another thread hands out each row wrapped in a proxy.
namespace DevExpress.Data.Async.Helpers
{
    public class ReadonlyThreadSafeProxyForObjectFromAnotherThread
    {
        public ReadonlyThreadSafeProxyForObjectFromAnotherThread(object originalRow)
        {
            OriginalRow = originalRow;
        }

        public object OriginalRow { get; }
    }
}
