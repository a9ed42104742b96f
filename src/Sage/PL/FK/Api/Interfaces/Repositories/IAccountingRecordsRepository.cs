namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Zapisy na kontach.
    /// </summary>
    public interface IAccountingRecordsRepository
    {
    }
}
