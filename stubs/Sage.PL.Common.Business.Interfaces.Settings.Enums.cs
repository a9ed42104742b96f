// Stand-in for the host's Sage.PL.Common.Business.Interfaces.Settings.Enums contracts.
namespace Sage.PL.Common.Business.Interfaces.Settings.Enums
{
    public class ChargingInterestSubject
    {
    }

    public class ShowAdditionalSettings
    {
    }
}
