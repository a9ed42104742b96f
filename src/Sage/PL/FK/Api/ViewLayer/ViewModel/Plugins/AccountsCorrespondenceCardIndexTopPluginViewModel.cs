/*
 * Implements ICardIndexPlugin for AccountsCorrespondenceCardIndexDTO rows; the class body itself
 * declares no members.
 */
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.FK.Api.BusinessLayer.Entities;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel.Plugins
{
    public class AccountsCorrespondenceCardIndexTopPluginViewModel : ICardIndexPlugin<AccountsCorrespondenceCardIndexDTO>
    {
    }
}
