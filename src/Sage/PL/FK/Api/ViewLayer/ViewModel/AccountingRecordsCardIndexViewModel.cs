/*
 * Subclasses CardIndexViewModel for the accounting records list and adds no members.
 */
using Sage.PL.Common.Application.ViewModels.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    public class AccountingRecordsCardIndexViewModel : CardIndexViewModel
    {
    }
}
