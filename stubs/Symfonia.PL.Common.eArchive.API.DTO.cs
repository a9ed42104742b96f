// Stand-in for the host's e-archive contracts (Symfonia.PL.Common.eArchive.API.DTO): how the KSeF
// invoices chosen on the list are imported.
namespace Symfonia.PL.Common.eArchive.API.DTO
{
    public class KSeFInvoicesImportArgs
    {
        public bool ImportInvoicesUsingTemplates { get; set; }

        public bool ClearSelectedInvoicesAfterImport { get; set; }
    }
}
