// Stand-in for the host's Sage.PL.Forte.Subjects.DAL.Sources contracts.
using Sage.PL.Common.SQL.DAL.DynamicDataAccess;
namespace Sage.PL.Forte.Subjects.DAL.Sources
{
    public class ContractorBaseQueryableSource : IServerModeQueryableSource
    {
    }
}
