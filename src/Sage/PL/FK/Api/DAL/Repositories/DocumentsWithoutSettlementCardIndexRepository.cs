/*
 * Turns the documents-without-settlement list's parameters into named SQL function arguments:
 * first a name-value dictionary, then SQLite parameters built from it. The parameter method always
 * goes through the dictionary method, so both carry the same three keys.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Microsoft.Data.Sqlite;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repository of the documents without settlement list.
    /// </summary>
    public class DocumentsWithoutSettlementCardIndexRepository : IDocumentsWithoutSettlementCardIndexRepository
    {
        /// <summary>
        /// The SQL function parameters from the list's parameters; none while it has none.
        /// </summary>
        public IDictionary<string, object> GetSqlFunctionParameters(DocumentsWithoutSettlementParameters parameters)
        {
            var result = new Dictionary<string, object>();
            // A null argument yields an empty dictionary and therefore no SQL parameters.
            if (parameters != null)
            {
                result.Add("PeriodFrom", parameters.PeriodFrom);
                result.Add("PeriodTo", parameters.PeriodTo);
                result.Add("WithBuffer", parameters.WithBuffer);
            }

            return result;
        }

        public IEnumerable<DbParameter> GetSqlFunctionDbParameters(DocumentsWithoutSettlementParameters parameters)
        {
            // Each key gets an at-sign prefix, e.g. PeriodTo becomes @PeriodTo.
            return GetSqlFunctionParameters(parameters).Select(x => new SqliteParameter("@" + x.Key, x.Value)).ToList();
        }
    }
}
