namespace Sage.PL.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Część okna szybkiego filtru listy: buduje filtr listy z tego, co wybrał użytkownik.
    /// </summary>
    public interface IFilterSearchComponent
    {
        string FilterString { get; }
    }
}
