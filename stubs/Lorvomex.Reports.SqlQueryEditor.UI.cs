// Stand-in for the host's SQL query editor (Lorvomex.Reports.SqlQueryEditor.UI): its main window and
// the call that opens it.
using System.Windows;

namespace Lorvomex.Reports.SqlQueryEditor.UI
{
    public class MainFrm : Window
    {
    }

    public static class Starter
    {
        public static void Start(MainFrm mainFrm)
        {
            mainFrm.Show();
        }
    }
}
