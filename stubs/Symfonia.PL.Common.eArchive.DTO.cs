// Stand-in for the host's Symfonia.PL.Common.eArchive.DTO contracts.
namespace Symfonia.PL.Common.eArchive.DTO
{
    public class InvoiceToGet
    {
    }
}
