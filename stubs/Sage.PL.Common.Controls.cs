// Stand-in for the host's card-index grids (Sage.PL.Common.Controls): a grid that reads its rows
// from a card-index source, through the source's filter and sort, and hands them out as rows read
// on another thread; its selection, its filter as SQL and its refresh.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Async.Helpers;
using DevExpress.Xpf.Grid;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Lists;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.Controls
{
    public class BaseGridControl : GridControl
    {
        /// <summary>
        /// True while the grid reads its rows again.
        /// </summary>
        public bool RefreshingCollection { get; protected set; }

        public int TotalRowsCount
        {
            get { return Table.Items.Count; }
        }

        public int SelectedRowsCount
        {
            get { return Table.SelectedItems.Count; }
        }

        /// <summary>
        /// The columns the rows are read sorted by, as items of an SQL ORDER BY.
        /// </summary>
        public List<string> GetSortColumnsDescriptions()
        {
            return Columns
                .Where(c => c.SortOrder != ColumnSortOrder.None)
                .Select(c => $"[{c.FieldName}] {(c.SortOrder == ColumnSortOrder.Ascending ? "ASC" : "DESC")}")
                .ToList();
        }
    }

    public class CardIndexGridControl : BaseGridControl, ICardIndexGrid, ICardIndexGridLoadingPanel, ICardIndexGridWithFilter,
        ISelectedVisibleItemsProvider
    {
        private Func<string, IEnumerable<object>> _readRows;
        private IUniqueElement _uniqueSource;
        private string _uniqueId = Guid.NewGuid().ToString();
        private bool _allSelectedAfterRefresh;

        public CardIndexGridControl()
        {
            View = new CardIndexTableView();
            Table.SelectionChanged += (s, e) =>
            {
                if (!RefreshingCollection)
                {
                    _allSelectedAfterRefresh = false;
                }
            };
        }

        /// <summary>
        /// Id of the list the grid shows; the grid's source reads the parameters kept under it.
        /// </summary>
        public string UniqueId
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                _uniqueId = value;
                if (_uniqueSource != null)
                {
                    _uniqueSource.UniqueId = value;
                }
            }
        }

        /// <summary>
        /// Name of the field that holds a row's id.
        /// </summary>
        public string KeyFieldName { get; set; } = "Id";

        /// <summary>
        /// The grid's filter, in the form of an SQL condition on the row fields.
        /// </summary>
        public string FilterString { get; set; }

        public bool IsSortingEnabled
        {
            get { return ((CardIndexTableView)View).IsSortingEnabled; }
            set { ((CardIndexTableView)View).IsSortingEnabled = value; }
        }

        public long CurrentRowId
        {
            get { return GetId(CurrentItem); }
        }

        public object CurrentRow
        {
            get { return CurrentItem; }
        }

        public SelectionStatus SelectionStatus
        {
            get
            {
                if (SelectedRowsCount == 0)
                {
                    return SelectionStatus.NONE;
                }

                if (SelectedRowsCount < TotalRowsCount)
                {
                    return SelectionStatus.SELECTED;
                }

                return _allSelectedAfterRefresh ? SelectionStatus.ALL_AFTER_REFRESH : SelectionStatus.ALL;
            }
        }

        public object FirstSelectedVisibleItem
        {
            get { return GetSelectedRowHandles().Select(GetRow).FirstOrDefault(); }
        }

        /// <summary>
        /// Shows the rows of the source, one column for each field of its rows. A source tied to one
        /// list gets the grid's id.
        /// </summary>
        public void SetSource<T>(ICardIndexQueryableSource<T> source)
            where T : new()
        {
            _uniqueSource = source as IUniqueElement;
            UniqueId = _uniqueId;
            source.Initialize();
            Columns.Clear();
            foreach (var property in typeof(T).GetProperties())
            {
                Columns.Add(new GridColumn { FieldName = property.Name, Header = property.Name });
            }

            _readRows = filterString =>
            {
                source.FilterString = filterString;
                var sortColumns = Columns.Where(c => c.SortOrder != ColumnSortOrder.None).ToList();
                var table = source.GetDataTable(null, filterString, sortColumns.Select(c => c.FieldName).ToArray(),
                    sortColumns.Select(c => c.SortOrder == ColumnSortOrder.Descending).ToArray());
                return table.Rows.Cast<DataRow>().Select(r => (object)ReadRow<T>(r)).ToList();
            };
        }

        /// <summary>
        /// Reads the rows again; a selection of all rows stays a selection of all rows.
        /// </summary>
        public void Refresh()
        {
            if (_readRows == null)
            {
                return;
            }

            var allSelected = TotalRowsCount > 0 && SelectedRowsCount == TotalRowsCount;
            RefreshingCollection = true;
            try
            {
                ItemsSource = _readRows(FilterString)
                    .Select(r => new ReadonlyThreadSafeProxyForObjectFromAnotherThread(r))
                    .ToList();
                if (allSelected)
                {
                    Table.SelectAll();
                    _allSelectedAfterRefresh = true;
                }
            }
            finally
            {
                RefreshingCollection = false;
            }
        }

        public override void RefreshData()
        {
            Refresh();
        }

        /// <summary>
        /// Stops reading rows sorted: the rows keep the order the grid shows them in.
        /// </summary>
        public void ClearSqlSortOrder()
        {
            foreach (var column in Columns)
            {
                column.SortOrder = ColumnSortOrder.None;
            }
        }

        public void ClearSelection()
        {
            Table.UnselectAll();
        }

        /// <summary>
        /// Runs the action with the number of selected rows and the rows themselves, out of their
        /// proxies.
        /// </summary>
        public void UseSelectedRows(Action<int, IEnumerable<object>> action)
        {
            var rows = GetSelectedRowHandles().Select(h => GetOriginalRow(GetRow(h))).ToList();
            action(rows.Count, rows);
        }

        public void UseSelectedRowsId(Action<IEnumerable<int>> action)
        {
            action(GetSelectedRowsIterator());
        }

        public IEnumerable<int> GetSelectedRowsIterator()
        {
            return GetSelectedRowHandles().Select(h => (int)GetId(GetRow(h))).ToList();
        }

        public CardIndexSqlFilter PrepareFilterForSqlQuery(bool onlySelectedRows = false)
        {
            var selection = onlySelectedRows && SelectionStatus == SelectionStatus.SELECTED
                ? $"[{KeyFieldName}] IN ({string.Join(", ", GetSelectedRowsIterator())})"
                : null;
            return new CardIndexSqlFilter(new[] { FilterString, selection });
        }

        /// <summary>
        /// The columns show the fields of the row inside each item's proxy.
        /// </summary>
        protected override string RowPath
        {
            get { return nameof(ReadonlyThreadSafeProxyForObjectFromAnotherThread.OriginalRow) + "."; }
        }

        private long GetId(object row)
        {
            var id = GetValue(row, KeyFieldName);
            return id == null ? 0 : Convert.ToInt64(id);
        }

        private static T ReadRow<T>(DataRow dataRow)
            where T : new()
        {
            var row = new T();
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                if (dataRow[column] != DBNull.Value)
                {
                    typeof(T).GetProperty(column.ColumnName).SetValue(row, dataRow[column]);
                }
            }

            return row;
        }
    }
}
