using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.BusinessLayer.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;
using Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Przypisywanie wzorców księgowania fakturom KSeF.
    /// </summary>
    public class KSeFInvoiceBookingTemplateAssignmentUIService : IKSeFInvoiceBookingTemplateAssignmentUIService
    {
        private readonly IGenericRepository<KsefReconciliationTemplateDTO> _templatesRepository;

        public KSeFInvoiceBookingTemplateAssignmentUIService(IGenericRepository<KsefReconciliationTemplateDTO> templatesRepository)
        {
            _templatesRepository = templatesRepository;
        }

        /// <summary>
        /// Stores the template chosen in each invoice's row (none when the row has none) as the
        /// invoice's template, creating its row or updating the one it has; a row that is not an
        /// invoice, or an invoice without its KSeF guid, is skipped.
        /// </summary>
        public void SaveSelectedTemplateForInvoices(IEnumerable<KSeFCardIndexDTO> invoices)
        {
            foreach (var invoice in invoices.Where(i => i != null && i.Guid != Guid.Empty))
            {
                var row = _templatesRepository.Read(t => t.InvoiceGuid == invoice.Guid).SingleOrDefault();
                var isUpdate = row != null;
                row = row ?? new KsefReconciliationTemplateDTO { InvoiceGuid = invoice.Guid };
                row.TemplateId = invoice.TemplateId;
                if (isUpdate)
                {
                    _templatesRepository.Update(row);
                }
                else
                {
                    _templatesRepository.Create(row);
                }
            }
        }
    }
}
