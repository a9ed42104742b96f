// Stand-in for the host's settings enumerations (Sage.PL.Common.Business.Interfaces.Settings.Enums).
namespace Sage.PL.Common.Business.Interfaces.Settings.Enums
{
    public enum ChargingInterestSubject
    {
        Company,
        Contractor,
    }

    public enum ShowAdditionalSettings
    {
        Popup,
    }
}
