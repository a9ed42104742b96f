// Stand-in for the host's tax offices repository
// (Sage.PL.Common.Business.Interfaces.TaxOffices.Repositories).
namespace Sage.PL.Common.Business.Interfaces.TaxOffices.Repositories
{
    public interface ITaxOfficesRepository
    {
    }
}
