// Stand-in for the host's e-archive services (Symfonia.PL.Common.eArchive.API.Interfaces).
namespace Symfonia.PL.Common.eArchive.API.Interfaces
{
    public interface IInvoiceStatusService
    {
    }
}
