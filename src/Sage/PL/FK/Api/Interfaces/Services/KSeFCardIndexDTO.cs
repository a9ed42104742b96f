using System;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Faktura z kartoteki faktur KSeF z wybranym dla niej wzorcem księgowania.
    /// </summary>
    public class KSeFCardIndexDTO
    {
        public Guid Guid { get; set; }

        public string DocumentNumber { get; set; }

        public string DocumentNumberKSeF { get; set; }

        public DateTime? IssueDateKSeF { get; set; }

        public int StatusKSeF { get; set; }

        public int InvoiceBoundType { get; set; }

        public string SchemaVersion { get; set; }

        public int? TemplateId { get; set; }
    }
}
