using System.Collections.Generic;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IAccountingTurnoversTreeViewModel
    {
        /// <summary>
        /// The rows of the turnovers list with the given id, as its parameters and the filter give
        /// them, in the order of their accounts.
        /// </summary>
        List<AccountingTurnoversTreeRow> ReadRows(string uniqueId, string filterString);
    }
}
