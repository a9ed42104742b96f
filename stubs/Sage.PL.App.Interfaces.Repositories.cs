// Stand-in for the host's dynamic data engine (Sage.PL.App.Interfaces.Repositories): it serves, for
// the data class it is set to, the rows the host holds for that class; it has no rows of its own.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.SQL.DAL;

namespace Sage.PL.App.Interfaces.Repositories
{
    public interface IDynamicDataRepository
    {
        string DataClassName { get; set; }

        string DataSchemaName { get; set; }

        IDictionary<string, object> Parameters { get; set; }

        IDynamicDbBase GetDynamicDb();
    }

    public class DynamicDataRepository : IDynamicDataRepository
    {
        private readonly ConcurrentDictionary<string, IEnumerable> _rows = new ConcurrentDictionary<string, IEnumerable>();

        public string DataClassName { get; set; }

        public string DataSchemaName { get; set; }

        public IDictionary<string, object> Parameters { get; set; }

        /// <summary>
        /// Hands in the rows the host holds for a data class.
        /// </summary>
        public void SetRows(string dataClassName, IEnumerable rows)
        {
            _rows[dataClassName] = rows;
        }

        /// <summary>
        /// A context over the rows held for the data class set now; it has none when the host
        /// holds no rows for that class.
        /// </summary>
        public IDynamicDbBase GetDynamicDb()
        {
            return new DynamicDb(DataClassName != null && _rows.TryGetValue(DataClassName, out var rows) ? rows : null);
        }

        private class DynamicDb : IDynamicDbBase
        {
            private readonly IEnumerable _rows;

            public DynamicDb(IEnumerable rows)
            {
                _rows = rows;
            }

            public IQueryable GetIQuerable()
            {
                return _rows?.AsQueryable();
            }
        }
    }
}
