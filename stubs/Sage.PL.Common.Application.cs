// Stand-in for the host shell's application layer (Sage.PL.Common.Application).
using System;
using Prism.Modularity;

namespace Sage.PL.Common.Application
{
    /// <summary>
    /// Marks the module whose initialization is running until the scope is disposed.
    /// </summary>
    public sealed class ModuleInitializeScope : IDisposable
    {
        private readonly IModule _previous;

        public ModuleInitializeScope(IModule module)
        {
            _previous = Current;
            Current = module;
        }

        public static IModule Current { get; private set; }

        public void Dispose()
        {
            Current = _previous;
        }
    }

    public class CardIndexNavigator<T> : ICardIndexNavigator<T>
    {
    }

    public class CommonRegistration
    {
    }

    public interface ICardIndexNavigator<T>
    {
    }
}
