/*
 * Declares the IBillBillingPlanRepository interface, which has no members to implement.
 */
namespace Sage.PL.FK.Api.Interfaces.Repositories.BillingPlanDal
{
    public interface IBillBillingPlanRepository
    {
    }
}
