// Stand-in for the host's Symfonia.Business.Cloud.Interfaces.Repositories contracts.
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
