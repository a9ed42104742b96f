namespace Sage.PL.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Rodzaj jednostki, dla której obowiązuje znacznik JPK_KR_PD (wartość liczbowa ze słownika).
    /// </summary>
    public enum JPK_KR_PD_UnitType
    {
    }
}
