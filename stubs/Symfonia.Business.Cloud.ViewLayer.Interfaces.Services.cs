// Stand-in for the host's KSeF UI services (Symfonia.Business.Cloud.ViewLayer.Interfaces.Services):
// the import of the chosen KSeF invoices into the buffer, which the cloud part of the host runs.
using System.Collections.Generic;
using System.Threading.Tasks;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;

namespace Symfonia.Business.Cloud.ViewLayer.Interfaces.Services
{
    public interface IKSeFInvoicesImportUIService
    {
        Task ImportKsefInvoicesAsync(List<InvoiceToGet> invoices, KSeFInvoicesImportArgs args);
    }

    public interface IKSeFInvoiceBookingTemplateAssignmentUIService
    {
    }
}
