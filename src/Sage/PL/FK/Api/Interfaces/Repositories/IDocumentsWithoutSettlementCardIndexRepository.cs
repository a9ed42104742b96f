/*
 * Turns the parameters of the documents without settlement list into SQL function arguments in two
 * forms: a name-to-value dictionary, and a sequence of DbParameter objects.
 */
using System.Collections.Generic;
using System.Data.Common;
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repository of the documents without settlement list.
    /// </summary>
    public interface IDocumentsWithoutSettlementCardIndexRepository
    {
        IDictionary<string, object> GetSqlFunctionParameters(DocumentsWithoutSettlementParameters parameters);

        IEnumerable<DbParameter> GetSqlFunctionDbParameters(DocumentsWithoutSettlementParameters parameters);
    }
}
