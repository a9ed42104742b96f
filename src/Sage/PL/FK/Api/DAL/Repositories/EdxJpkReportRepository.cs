using Sage.PL.JPK_SF.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Implements IJpkReportRepository; the class declares no members of its own.
    /// </summary>
    public class EdxJpkReportRepository : IJpkReportRepository
    {
    }
}
