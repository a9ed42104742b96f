using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Kategoria wpisów EDP dla wskazanych zapisów na kontach.
    /// </summary>
    public class EDPEntriesSetCategoryViewModel
    {
        private readonly IGenericRepository<EDPEntry> _entriesRepository;

        public EDPEntriesSetCategoryViewModel(IGenericRepository<EDPEntry> entriesRepository)
        {
            _entriesRepository = entriesRepository;
        }

        public List<int> AccountingRecordsID { get; set; }

        public string Category { get; set; }

        /// <summary>
        /// Gives each record's EDP entry the category, creating the entry for a record without one.
        /// </summary>
        public void SetCategory()
        {
            foreach (var accountingRecordId in AccountingRecordsID)
            {
                var entry = _entriesRepository.Read(e => e.AccountingRecordId == accountingRecordId).FirstOrDefault();
                if (entry == null)
                {
                    _entriesRepository.Create(new EDPEntry { AccountingRecordId = accountingRecordId, Category = Category });
                }
                else
                {
                    entry.Category = Category;
                    _entriesRepository.Update(entry);
                }
            }
        }
    }
}
