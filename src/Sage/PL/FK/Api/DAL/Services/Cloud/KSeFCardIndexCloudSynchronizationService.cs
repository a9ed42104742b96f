/*
 * Implements IKSeFCardIndexCloudSynchronizationService; the class declares no members of its own.
 */
using Symfonia.Business.Cloud.Interfaces.Services;

namespace Sage.PL.FK.Api.DAL.Services.Cloud
{
    public class KSeFCardIndexCloudSynchronizationService : IKSeFCardIndexCloudSynchronizationService
    {
    }
}
