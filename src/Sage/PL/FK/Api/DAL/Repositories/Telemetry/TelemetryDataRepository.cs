using Sage.PL.FK.Api.Interfaces.Repositories.Telemetry;

namespace Sage.PL.FK.Api.DAL.Repositories.Telemetry
{
    public class TelemetryDataRepository : ITelemetryDataRepository
    {
    }
}
