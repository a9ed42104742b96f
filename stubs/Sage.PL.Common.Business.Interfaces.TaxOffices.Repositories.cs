// Stand-in for the host's Sage.PL.Common.Business.Interfaces.TaxOffices.Repositories contracts.
namespace Sage.PL.Common.Business.Interfaces.TaxOffices.Repositories
{
    public interface ITaxOfficesRepository
    {
    }
}
