using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Dane procedury OSS.
    /// </summary>
    public class OSSProcedureDataService : IOSSProcedureDataService
    {
    }
}
