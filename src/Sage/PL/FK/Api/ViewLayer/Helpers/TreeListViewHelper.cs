namespace Sage.PL.FK.Api.ViewLayer.Helpers
{
    public class TreeListViewHelper
    {
    }
}
