// Stand-in for the host's SQL data access layer (Sage.PL.Common.SQL.DAL): the dynamic context, the
// grid description of a card-index view and the base of the card-index queryable sources.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.App.Interfaces.Repositories;
using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.Common.SQL.DAL
{
    public interface IDynamicDbBase
    {
        IQueryable GetIQuerable();
    }

    /// <summary>
    /// The data table (or function) and schema a card-index view reads its rows from.
    /// </summary>
    public class GridDescription
    {
        public string TableName { get; set; }

        public string ShemaName { get; set; }
    }

    /// <summary>
    /// Gives the card-index grid its rows from the dynamic data repository, for the table and
    /// schema described for the source's view.
    /// </summary>
    public abstract class CardIndexQueryableSource<T> : ICardIndexQueryableSource<T>
    {
        protected readonly IDynamicDataRepository dynamicDataRepository;
        protected GridDescription gridDescription;

        private readonly IColumnDescriptionNavigator _columnDescriptionNavigator;
        private readonly string _viewName;
        private string _filterString;

        /// <summary>
        /// The grid id and the two further arguments are for the host's grid control, which is not
        /// rebuilt here; the stand-in keeps none of them.
        /// </summary>
        protected CardIndexQueryableSource(IDynamicDataRepository dynamicDataRepository,
            IColumnDescriptionNavigator columnDescriptionNavigator,
            ICardIndexFeaturesSwitch cardIndexFeaturesSwitch,
            string viewName,
            Guid? gridId = null,
            object gridSettings = null,
            object gridOptions = null)
        {
            this.dynamicDataRepository = dynamicDataRepository;
            _columnDescriptionNavigator = columnDescriptionNavigator;
            _viewName = viewName;
        }

        public event EventHandler QueryChanged;

        public virtual IQueryable Query
        {
            get
            {
                dynamicDataRepository.DataClassName = gridDescription.TableName;
                dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
                return dynamicDataRepository.GetDynamicDb().GetIQuerable();
            }
        }

        /// <summary>
        /// The grid's filter; a change calls <see cref="OnFilterStringChanged"/>.
        /// </summary>
        public string FilterString
        {
            get
            {
                return _filterString;
            }
            set
            {
                if (_filterString != value)
                {
                    _filterString = value;
                    OnFilterStringChanged();
                }
            }
        }

        /// <summary>
        /// Called by the grid before it first asks for rows: reads the view's grid description.
        /// </summary>
        public void Initialize()
        {
            gridDescription = _columnDescriptionNavigator.GetGridDescription(_viewName);
            PrepareColumnsDescriptions();
        }

        public virtual void OnFilterStringChanged()
        {
        }

        public virtual void SetParams(IDictionary<string, object> dictParams)
        {
        }

        public virtual DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending)
        {
            return GetDataTable(columns, where, columnsToSort, columnsSortedDescending, null);
        }

        /// <summary>
        /// The rows of the source's query as a table of the given columns, filtered by the grid's
        /// where clause and sorted; the database parameters go to the data engine with the request.
        /// </summary>
        public virtual DataTable GetDataTable(string[] columns, string where, string[] columnsToSort, bool[] columnsSortedDescending,
            IEnumerable<DbParameter> parameters)
        {
            dynamicDataRepository.DataClassName = gridDescription.TableName;
            dynamicDataRepository.DataSchemaName = gridDescription.ShemaName;
            var query = Query;
            if (parameters != null)
            {
                dynamicDataRepository.Parameters = parameters.ToDictionary(p => p.ParameterName, p => p.Value);
            }

            var properties = (columns ?? typeof(T).GetProperties().Select(p => p.Name).ToArray())
                .Select(c => typeof(T).GetProperty(c)).ToList();
            var table = new DataTable(gridDescription.TableName);
            foreach (var property in properties)
            {
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }

            foreach (var row in query ?? Enumerable.Empty<T>().AsQueryable())
            {
                table.Rows.Add(properties.Select(p => p.GetValue(row) ?? DBNull.Value).ToArray());
            }

            var sort = string.Join(", ", (columnsToSort ?? new string[0])
                .Select((c, i) => $"[{c}]" + (columnsSortedDescending != null && columnsSortedDescending[i] ? " DESC" : string.Empty)));
            return new DataView(table, where, sort, DataViewRowState.CurrentRows).ToTable();
        }

        /// <summary>
        /// The host prepares the grid's columns here; the stand-in has no grid columns.
        /// </summary>
        protected virtual void PrepareColumnsDescriptions()
        {
        }

        protected void FireQueryChanged()
        {
            QueryChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The classes of functions the data layer's queries may call: the provider-independent ones
    /// and those of the SQL provider in use (SQLite here).
    /// </summary>
    public static class EntityFrameworkFunctionsTypesProvider
    {
        public static Type DbFunctionsType { get; } = typeof(Microsoft.EntityFrameworkCore.DbFunctions);

        public static Type SqlFunctionsType { get; } = typeof(Microsoft.EntityFrameworkCore.SqliteDbFunctionsExtensions);
    }
}
