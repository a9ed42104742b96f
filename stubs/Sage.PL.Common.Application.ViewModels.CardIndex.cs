// Stand-in for the host's Sage.PL.Common.Application.ViewModels.CardIndex contracts.
namespace Sage.PL.Common.Application.ViewModels.CardIndex
{
    public class CardIndexViewModel
    {
    }
}
