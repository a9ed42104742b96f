using System.Collections.Generic;

namespace Sage.PL.FK.Api.Interfaces.Repositories.Telemetry
{
    /// <summary>
    /// Dane o wykorzystaniu modułu wysyłane w telemetrii.
    /// </summary>
    public interface ITelemetryDataRepository
    {
        IDictionary<string, string> ReadUsage();
    }
}
