// Stand-in for the host's Sage.PL.Common.Business.Interfaces.CurrencyRate.Repositories contracts.
namespace Sage.PL.Common.Business.Interfaces.CurrencyRate.Repositories
{
    public interface ICurrencyRateRepository
    {
    }
}
