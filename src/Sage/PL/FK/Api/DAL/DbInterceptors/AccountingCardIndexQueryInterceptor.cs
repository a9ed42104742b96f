namespace Sage.PL.FK.Api.DAL.DbInterceptors
{
    public class AccountingCardIndexQueryInterceptor
    {
    }
}
