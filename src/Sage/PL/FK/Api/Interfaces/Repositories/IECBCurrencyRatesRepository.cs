namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Kursy walut EBC.
    /// </summary>
    public interface IECBCurrencyRatesRepository
    {
    }
}
