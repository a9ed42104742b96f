/*
 * Implements IKSeFCardIndexLocalDataRepository; the class declares no members of its own.
 */
using Symfonia.Business.Cloud.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Services.Cloud
{
    public class KSeFCardIndexLocalDataRepository : IKSeFCardIndexLocalDataRepository
    {
    }
}
