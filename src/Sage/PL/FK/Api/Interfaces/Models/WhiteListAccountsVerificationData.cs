namespace Sage.PL.FK.Api.Interfaces.Models
{
    /// <summary>
    /// Rachunek bankowy weryfikowany na białej liście; Selected mówi, czy użytkownik go zaznaczył.
    /// </summary>
    public class WhiteListAccountsVerificationData
    {
        public bool Selected { get; set; }
    }
}
