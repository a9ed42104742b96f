namespace Sage.PL.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Wynik usuwania deklaracji lub jej e-dokumentu: Default, póki nic nie zrobiono.
    /// </summary>
    public enum DeclarationDeleteStatus
    {
        Default,
        Deleted,
        Skipped,
        Error,
    }
}
