// Stand-in for the host's Sage.PL.Common.Metadata.ApplicationLayer.Services contracts.
namespace Sage.PL.Common.Metadata.ApplicationLayer.Services
{
    public class CustomizationUIDataOperationsService
    {
    }

    public interface IDataNotificationsService
    {
    }

    public class KeyGestureUIDataOperationsService
    {
    }
}
