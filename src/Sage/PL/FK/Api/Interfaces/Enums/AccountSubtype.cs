namespace Sage.PL.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Podtyp konta.
    /// </summary>
    public enum AccountSubtype
    {
        Bilans,
    }
}
