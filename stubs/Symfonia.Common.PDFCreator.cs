// Stand-in for the host's PDF creator (Symfonia.Common.PDFCreator): it is set up once with the
// container it builds its printouts' services from.
namespace Symfonia.Common.PDFCreator
{
    public interface IDIContainer
    {
        T Resolve<T>();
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
