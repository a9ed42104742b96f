namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Views
{
    /// <summary>
    /// Dane, które widok trzyma pod kluczami, np. identyfikatory układów.
    /// </summary>
    public interface IViewDataProvider
    {
        T GetData<T>(string key);
    }
}
