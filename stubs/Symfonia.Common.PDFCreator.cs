// Stand-in for the host's PDF creator (Symfonia.Common.PDFCreator): it is set up once with the
// container it builds its printouts' services from, the shell's Unity container.
using Unity;

namespace Symfonia.Common.PDFCreator
{
    public interface IDIContainer
    {
        T Resolve<T>();
    }

    public class DIContainer : IDIContainer
    {
        private readonly IUnityContainer _container;

        public DIContainer(IUnityContainer container)
        {
            _container = container;
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }

    public static class PDFCreatorInitializer
    {
        public static IDIContainer Container { get; private set; }

        public static void Setup(IDIContainer container)
        {
            Container = container;
        }
    }
}
