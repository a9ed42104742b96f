namespace Sage.PL.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Parametry i filtry kartotek zapisów na kontach.
    /// </summary>
    public interface IAccountingRecordsCardIndexFilterManager
    {
    }
}
