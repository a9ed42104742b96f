// Stand-in for the host's Symfonia.PL.Common.eArchive.API.DTO contracts.
namespace Symfonia.PL.Common.eArchive.API.DTO
{
    public class KSeFInvoicesImportArgs
    {
    }
}
