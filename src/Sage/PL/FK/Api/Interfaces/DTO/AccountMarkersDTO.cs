namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Znaczniki konta w roku obrachunkowym.
    /// </summary>
    public class AccountMarkersDTO
    {
    }
}
