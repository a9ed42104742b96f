using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Implements IOneTimeContractorRepository; the class declares no members of its own.
    /// </summary>
    public class OneTimeContractorRepository : IOneTimeContractorRepository
    {
    }
}
