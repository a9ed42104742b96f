// Stand-in for the host's controls factory (Sage.PL.Common.Wpf.Interfaces): it builds controls
// through the shell's container.
using Unity;

namespace Sage.PL.Common.Wpf.Interfaces
{
    public interface IControlsFactory
    {
        T Create<T>();
    }

    public class ControlsFactory : IControlsFactory
    {
        private readonly IUnityContainer _container;

        public ControlsFactory(IUnityContainer container)
        {
            _container = container;
        }

        public T Create<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
