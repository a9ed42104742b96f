using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Zapisy na kontach.
    /// </summary>
    public class AccountingRecordsRepository : IAccountingRecordsRepository
    {
    }
}
