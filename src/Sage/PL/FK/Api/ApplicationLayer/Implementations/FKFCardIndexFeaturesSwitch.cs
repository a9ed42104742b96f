using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ApplicationLayer.Implementations
{
    /// <summary>
    /// Przełącznik funkcji kartotek w FK: listy modułu otwierają się w nowych formularzach kartotek.
    /// </summary>
    public class FKFCardIndexFeaturesSwitch : ICardIndexFeaturesSwitch
    {
        public bool NewFormsCardIndexAvailable
        {
            get { return true; }
        }
    }
}
