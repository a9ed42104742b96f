namespace Sage.PL.FK.Api.Interfaces
{
    /// <summary>
    /// Data programu: bieżący rok obrachunkowy.
    /// </summary>
    public interface IDateProvider
    {
        short GetCurrentYearId();
    }
}
