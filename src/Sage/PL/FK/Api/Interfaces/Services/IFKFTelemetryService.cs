namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Telemetria wykorzystania modułu.
    /// </summary>
    public interface IFKFTelemetryService
    {
        void CollectAndSendTelemetry();
    }
}
