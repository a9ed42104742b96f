// Stand-in for the host's Sage.PL.Common.Controls.Helpers contracts.
namespace Sage.PL.Common.Controls.Helpers
{
    public class CardIndexContextMenu
    {
    }
}
