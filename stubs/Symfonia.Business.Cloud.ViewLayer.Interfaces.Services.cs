// Stand-in for the host's Symfonia.Business.Cloud.ViewLayer.Interfaces.Services contracts.
namespace Symfonia.Business.Cloud.ViewLayer.Interfaces.Services
{
    public interface IKSeFInvoicesImportUIService
    {
    }

    public interface IKSeFInvoiceBookingTemplateAssignmentUIService
    {
    }
}
