/*
 * Class implementing IDefaultContractorParameters; its body declares no members.
 */
using Sage.PL.Common.Business.Interfaces.Settings.Repositories;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class FkDefaultContractorParameters : IDefaultContractorParameters
    {
    }
}
