// Stand-in for the host's Lorvomex.Reports.SqlQueryEditor.Interfaces contracts.
namespace Lorvomex.Reports.SqlQueryEditor.Interfaces
{
    public interface IConnectionContainer
    {
    }

    public interface IReportRepository
    {
    }

    public interface IReportVisualisation
    {
    }
}
