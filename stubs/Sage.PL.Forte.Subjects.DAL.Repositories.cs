// Stand-in for the host's contractors repository (Sage.PL.Forte.Subjects.DAL.Repositories).
using Sage.PL.Subjects.Interfaces.Contractors.Repositories;

namespace Sage.PL.Forte.Subjects.DAL.Repositories
{
    public class ContractorsRepository : IContractorsRepository
    {
    }
}
