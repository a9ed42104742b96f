// Stand-in for the SQL reports editor's connection (Lorvomex.Reports.SqlQueryEditor.DAL), which the
// module only registers.
using Lorvomex.Reports.SqlQueryEditor.Interfaces;
namespace Lorvomex.Reports.SqlQueryEditor.DAL
{
    public class ConnectionContainer : IConnectionContainer
    {
    }
}
