using Sage.PL.FK.Api.Interfaces.Repositories.Contractors;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Implements IProvinceRepository; the class declares no members of its own.
    /// </summary>
    public class ProvinceRepository : IProvinceRepository
    {
    }
}
