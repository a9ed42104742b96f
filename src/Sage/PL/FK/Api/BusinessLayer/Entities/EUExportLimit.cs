namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Kwota limitu przy sprzedaży wysyłkowej.
    /// </summary>
    public class EUExportLimit
    {
    }
}
