// Stand-in for the host's contractors module contracts (Sage.PL.Subjects.Interfaces.Contractors.Repositories).
namespace Sage.PL.Subjects.Interfaces.Contractors.Repositories
{
    public interface IContractorsRepository
    {
    }
}
