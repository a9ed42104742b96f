using Sage.PL.Common.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ApplicationLayer.Implementations
{
    public class FKFCardIndexFeaturesSwitch : ICardIndexFeaturesSwitch
    {
    }
}
