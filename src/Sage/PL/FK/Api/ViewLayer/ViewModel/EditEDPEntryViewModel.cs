using System;
using System.Linq;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Wpis EDP edytowany w oknie: nowy albo istniejący (o identyfikatorze z danych wpisu).
    /// </summary>
    public class EditEDPEntryViewModel
    {
        private readonly IGenericRepository<EDPEntry> _entriesRepository;

        public EditEDPEntryViewModel(IGenericRepository<EDPEntry> entriesRepository)
        {
            _entriesRepository = entriesRepository;
        }

        public EDPEntryCardIndexDTO Context { get; private set; }

        public int AccountingRecordId { get; set; }

        public string Category { get; set; }

        public DateTime? PaymentDate { get; private set; }

        public DateTime? PatternDate { get; private set; }

        /// <summary>
        /// Starts from the entry's data; an existing entry shows its stored record and category,
        /// a new one (an added, copied or pre-filled entry) the context's.
        /// </summary>
        public void SetEDPContext(EDPEntryCardIndexDTO context, DateTime? paymentDate, DateTime? patternDate)
        {
            Context = context;
            PaymentDate = paymentDate;
            PatternDate = patternDate;
            var entry = context.Id > 0 ? ReadEntry(context.Id) : null;
            AccountingRecordId = entry?.AccountingRecordId ?? context.AccountingRecordId;
            Category = entry == null ? context.Category : entry.Category;
        }

        /// <summary>
        /// Stores the entry: creates it when new, else updates it.
        /// </summary>
        public void Save()
        {
            var entry = Context.Id > 0 ? ReadEntry(Context.Id) : null;
            if (entry == null)
            {
                entry = new EDPEntry { AccountingRecordId = AccountingRecordId, Category = Category };
                _entriesRepository.Create(entry);
                Context.Id = entry.Id;
                return;
            }

            entry.AccountingRecordId = AccountingRecordId;
            entry.Category = Category;
            _entriesRepository.Update(entry);
        }

        private EDPEntry ReadEntry(int id)
        {
            return _entriesRepository.Read(e => e.Id == id).FirstOrDefault();
        }
    }
}
