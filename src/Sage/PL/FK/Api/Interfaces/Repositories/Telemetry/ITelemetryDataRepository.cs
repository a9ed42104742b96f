namespace Sage.PL.FK.Api.Interfaces.Repositories.Telemetry
{
    public interface ITelemetryDataRepository
    {
    }
}
