// Stand-in for the host's Sage.PL.App.Interfaces.Lists contracts.
namespace Sage.PL.App.Interfaces.Lists
{
    public interface ICardIndexGrid
    {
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
