// Stand-in for the host's interest charging (Sage.PL.Common.Business.Interfaces.ChargingInterest):
// the popup of its settings, which belongs to the host; it keeps the popups asked for.
using System.Collections.Generic;
using Sage.PL.Common.Business.Interfaces.Settings.Enums;

namespace Sage.PL.Common.Business.Interfaces.ChargingInterest
{
    public interface IChargingInterestUIService
    {
        void ShowChargingInterestSettingsPopup(string title, ChargingInterestSubject subject, ShowAdditionalSettings showAdditionalSettings);
    }

    public class ChargingInterestUIService : IChargingInterestUIService
    {
        public List<(string Title, ChargingInterestSubject Subject)> Shown { get; } = new List<(string Title, ChargingInterestSubject Subject)>();

        public void ShowChargingInterestSettingsPopup(string title, ChargingInterestSubject subject, ShowAdditionalSettings showAdditionalSettings)
        {
            Shown.Add((title, subject));
        }
    }
}
