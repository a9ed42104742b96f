namespace Sage.PL.FK.Api.Interfaces.Models
{
    /// <summary>
    /// Parametr okna weryfikacji rachunków bankowych.
    /// </summary>
    public class WhiteListAccountsVerificationParameter
    {
    }
}
