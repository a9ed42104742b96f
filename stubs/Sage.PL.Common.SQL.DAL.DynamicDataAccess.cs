// Stand-in for the host's Sage.PL.Common.SQL.DAL.DynamicDataAccess contracts.
namespace Sage.PL.Common.SQL.DAL.DynamicDataAccess
{
    public class EntityFrameworkCompatibilityHelper
    {
    }

    public interface IServerModeQueryableSource
    {
    }
}
