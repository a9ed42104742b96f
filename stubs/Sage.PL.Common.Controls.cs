// Stand-in for the host's Sage.PL.Common.Controls contracts.
namespace Sage.PL.Common.Controls
{
    public class BaseGridControl
    {
    }

    public class CardIndexGridControl
    {
    }
}
