// Stand-in for the host's Lorvomex.Reports.SqlQueryEditor.Implementations contracts.
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
namespace Lorvomex.Reports.SqlQueryEditor.Implementations
{
    public class ReportRepository : IReportRepository
    {
    }

    public class ReportVisualisation : IReportVisualisation
    {
    }
}
