// Stand-in for the host's Symfonia.Common.PDFCreator contracts.
namespace Symfonia.Common.PDFCreator
{
    public interface IDIContainer
    {
    }

    public class PDFCreatorInitializer
    {
    }
}
