// Stand-in for the host's column description navigator (Sage.PL.App.Interfaces.DynamicDataAccess):
// the grid description (data table and schema) the host keeps for each card-index view.
using System.Collections.Concurrent;
using Sage.PL.Common.SQL.DAL;

namespace Sage.PL.App.Interfaces.DynamicDataAccess
{
    public interface IColumnDescriptionNavigator
    {
        GridDescription GetGridDescription(string viewName);
    }

    /// <summary>
    /// Serves the grid descriptions the host hands in, by view name; null for a view it does not
    /// describe.
    /// </summary>
    public class ColumnDescriptionNavigator : IColumnDescriptionNavigator
    {
        private readonly ConcurrentDictionary<string, GridDescription> _gridDescriptions = new ConcurrentDictionary<string, GridDescription>();

        public void SetGridDescription(string viewName, GridDescription gridDescription)
        {
            _gridDescriptions[viewName] = gridDescription;
        }

        public GridDescription GetGridDescription(string viewName)
        {
            return _gridDescriptions.TryGetValue(viewName, out var gridDescription) ? gridDescription : null;
        }
    }
}
