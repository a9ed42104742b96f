// Stand-in for the host's Sage.PL.Common.Controls.Views contracts.
namespace Sage.PL.Common.Controls.Views
{
    public class CardIndexControl
    {
    }

    public class CardIndexTableView
    {
    }

    public class UserOperationsHistorySettingsView
    {
    }
}
