// Stand-in for the host's interest charging (Sage.PL.Common.Business.Interfaces.ChargingInterest):
// the popup of its settings.
using Sage.PL.Common.Business.Interfaces.Settings.Enums;

namespace Sage.PL.Common.Business.Interfaces.ChargingInterest
{
    public interface IChargingInterestUIService
    {
        void ShowChargingInterestSettingsPopup(string title, ChargingInterestSubject subject, ShowAdditionalSettings showAdditionalSettings);
    }
}
