/*
 * Builds a PDF of tax exchange-rate differences. The current year's accounting records are loaded
 * into a dictionary keyed by id, and each EDP entry is matched to its record through
 * AccountingRecordId. Each match becomes a row with the record's account and amounts and the
 * entry's category. Entries whose record lies in another year, or has no record at all, are
 * dropped. The export method binds those rows to a grid built in code with five columns and writes
 * the grid's view to a PDF file.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    /// <summary>
    /// Eksport różnic kursowych podatkowych do JPK_KR_PD: wpisy EDP bieżącego roku z kwotami ich
    /// zapisów na kontach.
    /// </summary>
    public class EDPEntriesExportUIService : IEDPEntriesExportUIService
    {
        private const string Title = "Różnice kursowe podatkowe do JPK_KR_PD";
        private readonly IGenericRepository<EDPEntry> _entriesRepository;
        private readonly IGenericRepository<AccountingRecord> _recordsRepository;
        private readonly IDateProvider _dateProvider;

        public EDPEntriesExportUIService(IGenericRepository<EDPEntry> entriesRepository, IGenericRepository<AccountingRecord> recordsRepository,
            IDateProvider dateProvider)
        {
            _entriesRepository = entriesRepository;
            _recordsRepository = recordsRepository;
            _dateProvider = dateProvider;
        }

        public void ExportExchangeRateDifferencesForJpkKrPdToPDF()
        {
            // The grid is never shown on screen. Each column binds by FieldName taken through
            // nameof, so renaming an ExchangeRateDifference property keeps its column bound.
            var grid = new GridControl { ItemsSource = ReadExchangeRateDifferences() };
            grid.Columns.Add(new GridColumn { FieldName = nameof(ExchangeRateDifference.Account), Header = "Konto" });
            grid.Columns.Add(new GridColumn { FieldName = nameof(ExchangeRateDifference.Category), Header = "Kategoria" });
            grid.Columns.Add(new GridColumn { FieldName = nameof(ExchangeRateDifference.DebitAmount), Header = "Wn" });
            grid.Columns.Add(new GridColumn { FieldName = nameof(ExchangeRateDifference.CreditAmount), Header = "Ma" });
            grid.Columns.Add(new GridColumn { FieldName = nameof(ExchangeRateDifference.Difference), Header = "Różnica" });
            grid.View.ExportToPdfFile("Roznice_kursowe_podatkowe_JPK_KR_PD", false, Title);
        }

        /// <summary>
        /// One row for each EDP entry whose record is of the current year: the record's account and
        /// amounts, their difference (debit less credit) and the entry's category, in the order of
        /// the accounts.
        /// </summary>
        internal List<ExchangeRateDifference> ReadExchangeRateDifferences()
        {
            var yearId = _dateProvider.GetCurrentYearId();
            // Only this year's records enter the dictionary, and that alone is what limits the
            // entries to the current year; keying by Id lets each entry find its record by lookup.
            var records = _recordsRepository.Read(r => r.YearId == yearId).ToDictionary(r => r.Id);
            // Read(e => true) loads the entries of every year; the ContainsKey test below drops
            // those without a record in the dictionary.
            return _entriesRepository.Read(e => true)
                .Where(e => records.ContainsKey(e.AccountingRecordId))
                .Select(e => (Entry: e, Record: records[e.AccountingRecordId]))
                .Select(x => new ExchangeRateDifference
                {
                    Account = x.Record.Account,
                    Category = x.Entry.Category,
                    DebitAmount = x.Record.DebitAmount,
                    CreditAmount = x.Record.CreditAmount,
                    Difference = x.Record.DebitAmount - x.Record.CreditAmount,
                })
                .OrderBy(d => d.Account)
                .ToList();
        }

        /// <summary>
        /// Row type for the grid; its property names are the FieldName values of the export
        /// columns. For example, debit 150.00 and credit 40.00 give a Difference of 110.00, and
        /// credit above debit gives a negative one.
        /// </summary>
        internal class ExchangeRateDifference
        {
            public string Account { get; set; }

            public string Category { get; set; }

            public decimal DebitAmount { get; set; }

            public decimal CreditAmount { get; set; }

            public decimal Difference { get; set; }
        }
    }
}
