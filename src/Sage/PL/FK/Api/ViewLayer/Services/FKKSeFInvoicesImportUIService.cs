using System.Collections.Generic;
using System.Threading.Tasks;
using Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    public class FKKSeFInvoicesImportUIService : IKSeFInvoicesImportUIService
    {
        public Task ImportKsefInvoicesAsync(List<InvoiceToGet> invoices, KSeFInvoicesImportArgs args)
        {
            throw new System.NotImplementedException("TODO coordinator: import after the documents table lands");
        }
    }
}
