using System.Collections.Generic;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Zapisy kartoteki zapisów na kontach wybrane filtrem siatki.
    /// </summary>
    public interface IAccountingRecordsCardIndexRepository
    {
        IEnumerable<long> ReadSettlementIdsFor(AccountingRecordsCardIndexRepositoryRequest request);
    }
}
