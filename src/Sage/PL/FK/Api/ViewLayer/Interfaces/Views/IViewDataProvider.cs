namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Views
{
    public interface IViewDataProvider
    {
    }
}
