namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    public class EDPEntriesCardIndexViewModel
    {
    }
}
