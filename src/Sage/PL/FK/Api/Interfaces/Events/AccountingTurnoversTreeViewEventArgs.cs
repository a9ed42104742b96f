namespace Sage.PL.FK.Api.Interfaces.Events
{
    public class AccountingTurnoversTreeViewEventArgs
    {
    }
}
