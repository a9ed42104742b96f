namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repozytorium dokumentów.
    /// </summary>
    public interface IDocumentRepository
    {
    }
}
