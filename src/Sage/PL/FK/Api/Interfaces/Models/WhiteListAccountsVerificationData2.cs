namespace Sage.PL.FK.Api.Interfaces.Models
{
    /// <summary>
    /// Rachunek bankowy weryfikowany na białej liście (wersja rozszerzona); Selected mówi, czy
    /// użytkownik go zaznaczył.
    /// </summary>
    public class WhiteListAccountsVerificationData2
    {
        public bool Selected { get; set; }
    }
}
