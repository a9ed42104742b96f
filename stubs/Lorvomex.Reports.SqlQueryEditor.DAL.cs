// Stand-in for the host's Lorvomex.Reports.SqlQueryEditor.DAL contracts.
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
namespace Lorvomex.Reports.SqlQueryEditor.DAL
{
    public class ConnectionContainer : IConnectionContainer
    {
    }
}
