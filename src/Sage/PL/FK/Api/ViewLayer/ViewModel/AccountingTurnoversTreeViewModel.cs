using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    public class AccountingTurnoversTreeViewModel : IAccountingTurnoversTreeViewModel
    {
    }
}
