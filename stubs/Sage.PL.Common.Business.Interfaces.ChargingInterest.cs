// Stand-in for the host's Sage.PL.Common.Business.Interfaces.ChargingInterest contracts.
namespace Sage.PL.Common.Business.Interfaces.ChargingInterest
{
    public interface IChargingInterestUIService
    {
    }
}
