/*
 * Implements IBillBillingPlanRepository; the class declares no members of its own.
 */
using Sage.PL.FK.Api.Interfaces.Repositories.BillingPlanDal;

namespace Sage.PL.FK.Api.DAL.Repositories.BillingPlanDal
{
    public class BillBillingPlanRepository : IBillBillingPlanRepository
    {
    }
}
