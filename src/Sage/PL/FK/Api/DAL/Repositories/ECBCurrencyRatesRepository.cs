using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Kursy walut EBC.
    /// </summary>
    public class ECBCurrencyRatesRepository : IECBCurrencyRatesRepository
    {
    }
}
