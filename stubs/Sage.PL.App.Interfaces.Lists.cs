// Stand-in for the host's card-index grid contracts (Sage.PL.App.Interfaces.Lists): the grid's
// rows, selection, refresh and loading panel, and its filter as an SQL WHERE fragment.
using System;
using System.Collections.Generic;

namespace Sage.PL.App.Interfaces.Lists
{
    public interface ICardIndexGrid : IUniqueElement
    {
        int SelectedRowsCount { get; }

        /// <summary>
        /// Id of the focused row.
        /// </summary>
        long CurrentRowId { get; }

        object CurrentRow { get; }

        SelectionStatus SelectionStatus { get; }

        void Refresh();

        void ClearSelection();

        /// <summary>
        /// Runs the action with the number of selected rows and the rows.
        /// </summary>
        void UseSelectedRows(Action<int, IEnumerable<object>> action);

        void UseSelectedRowsId(Action<IEnumerable<int>> action);

        IEnumerable<int> GetSelectedRowsIterator();
    }

    public interface ICardIndexGridLoadingPanel
    {
        bool ShowLoadingPanel { get; set; }
    }

    public interface ICardIndexGridWithFilter
    {
        /// <summary>
        /// The grid's filter, narrowed to the selected rows when asked and some are selected.
        /// </summary>
        CardIndexSqlFilter PrepareFilterForSqlQuery(bool onlySelectedRows = false);
    }

    public interface ISelectedVisibleItemsProvider
    {
        object FirstSelectedVisibleItem { get; }
    }

    public enum SelectionStatus
    {
        NONE,
        SELECTED,
        ALL,
        ALL_AFTER_REFRESH,
    }

    /// <summary>
    /// Conditions on the grid's rows, joined into the WHERE fragment of an SQL query.
    /// </summary>
    public class CardIndexSqlFilter
    {
        private readonly List<string> _conditions = new List<string>();

        public CardIndexSqlFilter(IEnumerable<string> conditions)
        {
            foreach (var condition in conditions)
            {
                if (!string.IsNullOrWhiteSpace(condition))
                {
                    _conditions.Add(condition);
                }
            }
        }

        /// <summary>
        /// The conditions joined with AND, each in brackets; "1 = 1" without any.
        /// </summary>
        public string PrepareWhere()
        {
            return _conditions.Count == 0 ? "1 = 1" : string.Join(" AND ", _conditions.ConvertAll(c => $"({c})"));
        }
    }
}
