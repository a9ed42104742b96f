using Symfonia.Business.Cloud.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services.eArchive
{
    /// <summary>
    /// Dekretacja faktur KSeF przez AI; funkcjonalność nie jest jeszcze dostępna w FK.
    /// </summary>
    public class AutoPostingService : IAutoPostingService
    {
        public bool IsServiceAvailable
        {
            get { return false; }
        }
    }
}
