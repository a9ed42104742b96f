/*
 * Reads ECB exchange rates for one quarter of a year, limited to the given currency codes.
 */
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Kursy walut EBC.
    /// </summary>
    public interface IECBCurrencyRatesRepository
    {
        IEnumerable<ECBCurrencyRateDTO> ReadExchangeRates(short quarter, short year, IEnumerable<string> currencies);
    }
}
