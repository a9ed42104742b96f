// Stand-in for the host's cloud repositories (Symfonia.Business.Cloud.Interfaces.Repositories):
// KSeF data and booking templates.
namespace Symfonia.Business.Cloud.Interfaces.Repositories
{
    public interface IBookingTemplateRepository
    {
    }

    public interface IKSeFCardIndexLocalDataRepository
    {
    }

    public interface IKsefDocumentElementsRepository
    {
    }
}
