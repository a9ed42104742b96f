namespace Sage.PL.FK.Api.ViewLayer.Views
{
    public class AccountingRecordsCardIndexView
    {
    }
}
