/*
 * Implements the common-business ICurrencyRateRepository interface; declares no own members.
 */
using Sage.PL.Common.Business.Interfaces.CurrencyRate.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    public class CurrencyRateRepositoryAdapter : ICurrencyRateRepository
    {
    }
}
