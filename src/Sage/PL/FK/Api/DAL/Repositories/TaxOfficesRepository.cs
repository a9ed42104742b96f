using Sage.PL.Common.Business.Interfaces.TaxOffices.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Implements ITaxOfficesRepository; the class declares no members of its own.
    /// </summary>
    public class TaxOfficesRepository : ITaxOfficesRepository
    {
    }
}
