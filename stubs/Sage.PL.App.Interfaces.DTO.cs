// Stand-in for the host's Sage.PL.App.Interfaces.DTO contracts.
namespace Sage.PL.App.Interfaces.DTO
{
    public class CardIndexCommandParam
    {
    }
}
