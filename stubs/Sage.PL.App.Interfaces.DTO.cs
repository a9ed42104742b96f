// Stand-in for the host application's command parameter (Sage.PL.App.Interfaces.DTO): what a
// card-index command runs with, namely the focused row, the control it came from and the parts of
// the card index (grid, views, filter managers) it can be asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sage.PL.App.Interfaces.Lists;

namespace Sage.PL.App.Interfaces.DTO
{
    public class CardIndexCommandParam
    {
        public object CurrentItem { get; set; }

        public long? CurrentItemId { get; set; }

        public object Parent { get; set; }

        public List<object> Sources { get; private set; } = new List<object>();

        public void SetSources(List<object> sources)
        {
            Sources = sources;
        }

        /// <summary>
        /// The first part of the card index that is a <typeparamref name="T"/>, else the control the
        /// command came from when it is one; null when neither is.
        /// </summary>
        public T GetInterface<T>()
        {
            foreach (var part in Sources.OfType<T>())
            {
                return part;
            }

            return Parent is T parent ? parent : default(T);
        }

        /// <summary>
        /// A SQL subquery giving the values of the id column of the rows the command runs on: the
        /// grid's selected rows when selectedRows is set, else the focused row. The ids are numbers,
        /// written as such; no row gives a subquery with no rows.
        /// </summary>
        public string PrepareSqlSubquery(bool selectedRows, string idColumn)
        {
            var rows = new List<object>();
            var grid = GetInterface<ICardIndexGrid>();
            if (selectedRows && grid != null)
            {
                grid.UseSelectedRows((count, selected) => rows.AddRange(selected));
            }
            else if (CurrentItem != null)
            {
                rows.Add(CurrentItem);
            }

            var ids = rows
                .Select(r => r.GetType().GetProperty(idColumn)?.GetValue(r))
                .Where(id => id != null)
                .Select(id => Convert.ToInt64(id, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture))
                .ToList();
            return ids.Count == 0 ? "SELECT NULL WHERE 1 = 0" : "SELECT " + string.Join(" UNION ALL SELECT ", ids);
        }
    }
}
