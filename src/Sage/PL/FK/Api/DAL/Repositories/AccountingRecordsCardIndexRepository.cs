using System.Collections.Generic;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repository of the accounting records list.
    /// </summary>
    public class AccountingRecordsCardIndexRepository : IAccountingRecordsCardIndexRepository
    {
        private readonly IAccountingRecordsCardIndexFilterManager _filterManager;

        public AccountingRecordsCardIndexRepository(IAccountingRecordsCardIndexFilterManager filterManager)
        {
            _filterManager = filterManager;
        }

        /// <summary>
        /// The SQL function parameters from the parameters kept for the owner's list.
        /// </summary>
        public IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement owner)
        {
            return _filterManager.GetSqlFunctionParameters(owner);
        }
    }
}
