// Stand-in for the host's Symfonia.PL.Common.eArchive.API.Interfaces contracts.
namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    public interface IInvoiceStatusService
    {
    }
}
