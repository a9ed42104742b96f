using Sage.PL.Common.Business.Interfaces.Settings.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Implements IWorkParametersRepository; the class declares no members of its own.
    /// </summary>
    public class WorkParametersRepository : IWorkParametersRepository
    {
    }
}
