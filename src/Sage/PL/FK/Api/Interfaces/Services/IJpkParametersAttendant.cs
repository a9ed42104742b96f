namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Opiekun parametrów JPK.
    /// </summary>
    public interface IJpkParametersAttendant
    {
    }
}
