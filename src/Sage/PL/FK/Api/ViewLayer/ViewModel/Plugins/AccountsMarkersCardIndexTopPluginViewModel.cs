/*
 * Implements ICardIndexPlugin for AccountsMarkersTreeRow, the rows ReadRows builds; it declares no
 * members.
 */
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins
{
    public class AccountsMarkersCardIndexTopPluginViewModel : ICardIndexPlugin<AccountsMarkersTreeRow>
    {
    }
}
