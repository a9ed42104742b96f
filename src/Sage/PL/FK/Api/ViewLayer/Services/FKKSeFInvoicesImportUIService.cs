/*
 * Imports the chosen KSeF invoices on a thread-pool task. For each distinct invoice id, it asks
 * the document repository for a document already carrying that KSeF id. When none is found, it
 * creates a document in the current year with Source set to BufferSource and that id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Symfonia.Business.Cloud.ViewLayer.Interfaces.Services;
using Symfonia.PL.Common.eArchive.API.DTO;
using Symfonia.PL.Common.eArchive.DTO;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    /// <summary>
    /// Wprowadza wybrane faktury KSeF do bufora bieżącego roku: każda faktura, której jeszcze nie
    /// zaksięgowano, dostaje dokument w buforze powiązany z nią przez identyfikator KSeF.
    /// </summary>
    public class FKKSeFInvoicesImportUIService : IKSeFInvoicesImportUIService
    {
        private const short BufferSource = 1;

        private readonly IDocumentRepository _documentRepository;
        private readonly IGenericRepository<DocumentDTO> _documents;
        private readonly IDateProvider _dateProvider;

        public FKKSeFInvoicesImportUIService(IDocumentRepository documentRepository, IGenericRepository<DocumentDTO> documents, IDateProvider dateProvider)
        {
            _documentRepository = documentRepository;
            _documents = documents;
            _dateProvider = dateProvider;
        }

        public Task ImportKsefInvoicesAsync(List<InvoiceToGet> invoices, KSeFInvoicesImportArgs args)
        {
            return Task.Run(() =>
            {
                // Read once inside the task, so every document created in one run gets the same
                // year.
                var yearId = _dateProvider.GetCurrentYearId();
                // Distinct stops an invoice picked twice from producing two documents in one run;
                // an id already in the database is caught by the lookup below.
                foreach (var ksefGuid in invoices.Select(i => i.Id).Distinct())
                {
                    if (_documentRepository.ReadDocumentByKsefGuid(ksefGuid) == null)
                    {
                        _documents.Create(new DocumentDTO { YearId = yearId, Source = BufferSource, KsefGuid = ksefGuid });
                    }
                }
            });
        }
    }
}
