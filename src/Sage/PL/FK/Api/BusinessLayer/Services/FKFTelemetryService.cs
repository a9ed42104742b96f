using Sage.PL.Common.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories.Telemetry;
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.BusinessLayer.Services
{
    /// <summary>
    /// Telemetria wykorzystania modułu, zbierana i wysyłana po zalogowaniu użytkownika.
    /// </summary>
    public class FKFTelemetryService : IFKFTelemetryService
    {
        private const string UsagePageName = "FK - wykorzystanie funkcji";

        private readonly ITelemetryDataRepository _telemetryDataRepository;
        private readonly ITelemetryLimitedService _telemetryLimitedService;

        public FKFTelemetryService(ITelemetryDataRepository telemetryDataRepository, ITelemetryLimitedService telemetryLimitedService)
        {
            _telemetryDataRepository = telemetryDataRepository;
            _telemetryLimitedService = telemetryLimitedService;
        }

        /// <summary>
        /// Sends the module's usage, read from its data, as one page view.
        /// </summary>
        public void CollectAndSendTelemetry()
        {
            _telemetryLimitedService.TrackPageView(UsagePageName, _telemetryDataRepository.ReadUsage());
        }
    }
}
