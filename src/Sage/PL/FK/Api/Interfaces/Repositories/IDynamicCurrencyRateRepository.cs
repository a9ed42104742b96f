/*
 * Declares the IDynamicCurrencyRateRepository interface, which has no members to implement.
 */
namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    public interface IDynamicCurrencyRateRepository
    {
    }
}
