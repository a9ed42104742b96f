namespace Sage.PL.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Rodzaj analityki konta: zwykłe konto, słownik albo kartoteka.
    /// </summary>
    public enum AccountType
    {
        Account,
        Dictionary,
        CardIndex,
    }
}
