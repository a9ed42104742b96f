// Stand-in for the SQL reports editor's report repository and visualisation
// (Lorvomex.Reports.SqlQueryEditor.Implementations), which the module only registers.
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
