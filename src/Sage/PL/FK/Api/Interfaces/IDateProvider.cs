namespace Sage.PL.FK.Api.Interfaces
{
    /// <summary>
    /// Gives the financial year the user works in.
    /// </summary>
    public interface IDateProvider
    {
        int GetCurrentYearId();
    }
}
