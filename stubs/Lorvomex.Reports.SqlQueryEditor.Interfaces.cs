// Stand-in for the SQL reports editor's contracts (Lorvomex.Reports.SqlQueryEditor.Interfaces).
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
