// Stand-in for the host application's data-change notifications (Sage.PL.App.Interfaces.BasUpdate):
// a publisher that tells the listening views which object of which type changed.
using System;

namespace Sage.PL.App.Interfaces.BasUpdate
{
    public enum OperationType
    {
        Modify,
        Delete,
    }

    public interface IBasUpdateSubscription
    {
        void Publish(string typeName, int id, OperationType operationType);
    }

    public class BasUpdateSubscription : IBasUpdateSubscription
    {
        public event Action<string, int, OperationType> Published;

        public void Publish(string typeName, int id, OperationType operationType)
        {
            Published?.Invoke(typeName, id, operationType);
        }
    }

    public class BasUpdateHelper : IBasUpdateHelper
    {
    }

    public interface IBasUpdateHelper
    {
    }
}
