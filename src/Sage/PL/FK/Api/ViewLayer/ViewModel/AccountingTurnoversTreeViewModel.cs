/*
 * Reads the rows of the account-turnovers tree from a queryable source of
 * AccountingTurnoversCardIndexDTO. On each ReadRows call the source is initialized if this is its
 * first use, and it is given the unique id and the filter. The call then gets a DataTable sorted
 * by account and maps every DataRow, by the DTO's property names, into an
 * AccountingTurnoversTreeRow.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Wiersze drzewa obrotów na kontach, czytane ze źródła listy obrotów.
    /// </summary>
    public class AccountingTurnoversTreeViewModel : IAccountingTurnoversTreeViewModel
    {
        private readonly IUniqueQueryableSource<AccountingTurnoversCardIndexDTO> _source;
        /// <summary>
        /// Set after the first Initialize, so later reads reuse the source that is already
        /// initialized.
        /// </summary>
        private bool _initialized;

        public AccountingTurnoversTreeViewModel(IUniqueQueryableSource<AccountingTurnoversCardIndexDTO> source)
        {
            _source = source;
        }

        public List<AccountingTurnoversTreeRow> ReadRows(string uniqueId, string filterString)
        {
            if (!_initialized)
            {
                _source.Initialize();
                _initialized = true;
            }

            // Both values stay on the shared source after the call. The filter is also passed
            // straight to GetDataTable.
            _source.UniqueId = uniqueId;
            _source.FilterString = filterString;
            var account = nameof(AccountingTurnoversCardIndexDTO.Account);
            // The only sort column is Account, with the flag false.
            var table = _source.GetDataTable(null, filterString, new[] { account }, new[] { false });
            // Field<decimal> throws on a DBNull turnover or balance, so the source must fill these
            // columns for every row.
            return table.Rows.Cast<DataRow>()
                .Select(r => new AccountingTurnoversTreeRow
                {
                    Account = r.Field<string>(account),
                    DebitTurnover = r.Field<decimal>(nameof(AccountingTurnoversCardIndexDTO.DebitTurnover)),
                    CreditTurnover = r.Field<decimal>(nameof(AccountingTurnoversCardIndexDTO.CreditTurnover)),
                    Balance = r.Field<decimal>(nameof(AccountingTurnoversCardIndexDTO.Balance)),
                    IsDictionary = r.Field<AccountType>(nameof(AccountingTurnoversCardIndexDTO.AccountType)),
                })
                .ToList();
        }
    }
}
