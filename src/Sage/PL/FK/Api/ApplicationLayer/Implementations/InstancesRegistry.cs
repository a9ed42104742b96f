/*
 * Numbers registered instances 1, 2, 3 and so on, and the atomic increment keeps the numbers
 * distinct across threads.
 */
using System.Threading;
using Sage.PL.FK.Api.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Implementations
{
    public class InstancesRegistry : IInstancesRegistry
    {
        private int _lastNumber;

        public int RegisterInstance()
        {
            return Interlocked.Increment(ref _lastNumber);
        }
    }
}
