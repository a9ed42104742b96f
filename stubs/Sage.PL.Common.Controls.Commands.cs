// Stand-in for the host's Sage.PL.Common.Controls.Commands contracts.
namespace Sage.PL.Common.Controls.Commands
{
    public class CardIndexGridControlCommands
    {
    }
}
