// Stand-in for the host's Lorvomex.Reports.SqlQueryEditor.UI contracts.
namespace Lorvomex.Reports.SqlQueryEditor.UI
{
    public class MainFrm
    {
    }

    public class Starter
    {
    }
}
