// Stand-in for the host's e-archive data (Symfonia.PL.Common.eArchive.DTO): a KSeF invoice to fetch
// and import.
using System;

namespace Symfonia.PL.Common.eArchive.DTO
{
    public class InvoiceToGet
    {
        public Guid Id { get; set; }

        public DateTime? KsefDate { get; set; }

        public string KsefNumber { get; set; }

        public int? KsefStatus { get; set; }

        public int? InvoiceBound { get; set; }

        public string SchemaVersion { get; set; }

        public int? TemplateId { get; set; }
    }
}
