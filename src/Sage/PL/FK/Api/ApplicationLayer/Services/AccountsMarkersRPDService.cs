using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.DAL.Entities;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Kwoty i notatki rozliczenia podatku dochodowego (RPD) bieżącego roku obrachunkowego,
    /// zapisywane po symbolu pozycji.
    /// </summary>
    public class AccountsMarkersRPDService : IAccountsMarkersRPDService
    {
        private readonly IGenericRepository<AccountMarkersRPDDTO> _markersRPDRepository;
        private readonly IGenericRepository<AccountMarkersDTO> _accountsMarkersRepository;
        private readonly IGenericRepository<AccountingRecord> _recordsRepository;
        private readonly IDateProvider _dateProvider;

        public AccountsMarkersRPDService(IGenericRepository<AccountMarkersRPDDTO> markersRPDRepository, IGenericRepository<AccountMarkersDTO> accountsMarkersRepository,
            IGenericRepository<AccountingRecord> recordsRepository, IDateProvider dateProvider)
        {
            _markersRPDRepository = markersRPDRepository;
            _accountsMarkersRepository = accountsMarkersRepository;
            _recordsRepository = recordsRepository;
            _dateProvider = dateProvider;
        }

        public IEnumerable<AccountMarkersRPDDTO> GetRPDData()
        {
            var yearId = _dateProvider.GetCurrentYearId();
            return _markersRPDRepository.Read(r => r.YearId == yearId);
        }

        /// <summary>
        /// A position's calculated amount is the balance (debit less credit) of the current year's
        /// records on the accounts whose PD marker that year is one of the position's two markers;
        /// its final amount is the calculated amount plus its correction. A main row gets the sums
        /// of its positions (symbols starting with its own symbol and "_").
        /// </summary>
        public void CalculateRPDAmounts(List<AccountMarkersRPDDTO> rows)
        {
            var yearId = _dateProvider.GetCurrentYearId();
            var markedAccounts = _accountsMarkersRepository.Read(m => m.YearId == yearId && m.JpkMarkerPD != null).ToList();
            var balances = _recordsRepository.Read(r => r.YearId == yearId)
                .GroupBy(r => r.Account)
                .ToDictionary(g => g.Key ?? string.Empty, g => g.Sum(r => r.DebitAmount - r.CreditAmount));

            foreach (var row in rows.Where(r => !r.IsMain))
            {
                var markers = new[] { row.JpkMarkerPD, row.JpkMarkerPDPB }.Where(m => !string.IsNullOrEmpty(m)).ToList();
                row.CalculatedAmount = markedAccounts
                    .Where(m => markers.Contains(m.JpkMarkerPD))
                    .Select(m => m.Account)
                    .Distinct()
                    .Sum(account => balances.TryGetValue(account ?? string.Empty, out var balance) ? balance : 0);
                row.FinalAmount = row.CalculatedAmount + (row.CorrectionAmount ?? 0);
            }

            foreach (var main in rows.Where(r => r.IsMain))
            {
                var positions = rows.Where(r => !r.IsMain && r.Symbol.StartsWith(main.Symbol + "_")).ToList();
                main.CalculatedAmount = positions.Sum(r => r.CalculatedAmount ?? 0);
                main.FinalAmount = positions.Sum(r => r.FinalAmount);
            }
        }

        /// <summary>
        /// Stores each row for the current year: a symbol already stored is updated, a new one
        /// created.
        /// </summary>
        public void SaveRPDData(List<AccountMarkersRPDDTO> rows)
        {
            var yearId = _dateProvider.GetCurrentYearId();
            var stored = _markersRPDRepository.Read(r => r.YearId == yearId).ToList();
            foreach (var row in rows)
            {
                row.YearId = yearId;
                var existing = stored.FirstOrDefault(s => s.Symbol == row.Symbol);
                if (existing == null)
                {
                    _markersRPDRepository.Create(row);
                }
                else
                {
                    row.Id = existing.Id;
                    _markersRPDRepository.Update(row);
                }
            }
        }
    }
}
