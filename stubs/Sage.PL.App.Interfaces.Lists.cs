// Stand-in for the host's Sage.PL.App.Interfaces.Lists contracts.
namespace Sage.PL.App.Interfaces.Lists
{
    public interface ICardIndexGrid : IUniqueElement
    {
        void UseSelectedRows(System.Action<int, System.Collections.Generic.IEnumerable<object>> action);
    }

    public interface ICardIndexGridLoadingPanel
    {
    }

    public interface ICardIndexGridWithFilter
    {
    }

    public interface ISelectedVisibleItemsProvider
    {
    }

    public class SelectionStatus
    {
    }
}
