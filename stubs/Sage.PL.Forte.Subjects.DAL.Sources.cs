// Stand-in for the contractors module's list source (Sage.PL.Forte.Subjects.DAL.Sources).
using Sage.PL.Common.SQL.DAL.DynamicDataAccess;
namespace Sage.PL.Forte.Subjects.DAL.Sources
{
    public class ContractorBaseQueryableSource : IServerModeQueryableSource
    {
    }
}
