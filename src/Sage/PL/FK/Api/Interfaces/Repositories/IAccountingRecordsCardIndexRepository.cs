using System.Collections.Generic;
using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repository of the accounting records list.
    /// </summary>
    public interface IAccountingRecordsCardIndexRepository
    {
        IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement owner);

        IEnumerable<long> ReadSettlementIdsFor(AccountingRecordsCardIndexRepositoryRequest request);
    }
}
