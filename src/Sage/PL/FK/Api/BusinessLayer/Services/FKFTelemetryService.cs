using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.BusinessLayer.Services
{
    public class FKFTelemetryService : IFKFTelemetryService
    {
    }
}
