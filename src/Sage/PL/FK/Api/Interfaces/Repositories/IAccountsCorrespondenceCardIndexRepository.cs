/*
 * Turns accounts correspondence parameters into SQL function arguments in two forms: a
 * name-to-value dictionary, and a sequence of DbParameter objects for a database command.
 */
using System.Collections.Generic;
using System.Data.Common;
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repository of the accounts correspondence list.
    /// </summary>
    public interface IAccountsCorrespondenceCardIndexRepository
    {
        IDictionary<string, object> GetSqlFunctionParameters(AccountsCorrespondenceParameters parameters);

        IEnumerable<DbParameter> GetSqlFunctionDbParameters(AccountsCorrespondenceParameters parameters);
    }
}
