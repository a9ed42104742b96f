using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Wiersze sprawozdania: obroty i salda kont bieżącego roku z zapisów.
    /// </summary>
    public class FinancialStatementsCardIndexViewModel : INotifyPropertyChanged
    {
        private readonly IGenericRepository<AccountingRecord> _recordsRepository;
        private readonly IDateProvider _dateProvider;

        public FinancialStatementsCardIndexViewModel(IGenericRepository<AccountingRecord> recordsRepository, IDateProvider dateProvider)
        {
            _recordsRepository = recordsRepository;
            _dateProvider = dateProvider;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<FinancialStatementsCardIndexDTO> Rows { get; private set; } = new List<FinancialStatementsCardIndexDTO>();

        public bool IsRefreshing { get; private set; }

        /// <summary>
        /// Reads the rows again in the background: one for each account with records in the current
        /// year, with its debit and credit turnovers and balance, in the order of the accounts.
        /// </summary>
        public async Task RefreshDataAsync()
        {
            IsRefreshing = true;
            try
            {
                var yearId = _dateProvider.GetCurrentYearId();
                Rows = await Task.Run(() => _recordsRepository.Read(r => r.YearId == yearId)
                    .GroupBy(r => r.Account)
                    .OrderBy(g => g.Key)
                    .Select(g => new FinancialStatementsCardIndexDTO
                    {
                        Account = g.Key,
                        DebitAmount = g.Sum(r => r.DebitAmount),
                        CreditAmount = g.Sum(r => r.CreditAmount),
                        Balance = g.Sum(r => r.DebitAmount - r.CreditAmount),
                    })
                    .ToList());
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Rows)));
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
