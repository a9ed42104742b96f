using System;

namespace Sage.PL.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Wzorzec księgowania przypisany fakturze KSeF.
    /// </summary>
    public class KsefReconciliationTemplateDTO
    {
        public int Id { get; set; }

        public Guid InvoiceGuid { get; set; }

        public int? TemplateId { get; set; }
    }
}
