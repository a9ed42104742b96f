namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Dane procedury OSS.
    /// </summary>
    public interface IOSSProcedureDataService
    {
    }
}
