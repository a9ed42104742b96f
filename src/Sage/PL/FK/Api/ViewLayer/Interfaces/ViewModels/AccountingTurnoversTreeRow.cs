namespace Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels
{
    public class AccountingTurnoversTreeRow
    {
    }
}
