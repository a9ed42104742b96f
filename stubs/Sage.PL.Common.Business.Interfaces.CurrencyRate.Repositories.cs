// Stand-in for the host's currency rates repository
// (Sage.PL.Common.Business.Interfaces.CurrencyRate.Repositories).
namespace Sage.PL.Common.Business.Interfaces.CurrencyRate.Repositories
{
    public interface ICurrencyRateRepository
    {
    }
}
