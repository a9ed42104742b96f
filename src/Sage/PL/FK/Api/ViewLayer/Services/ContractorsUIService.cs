using Sage.PL.Common.Interfaces;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    public class ContractorsUIService : IContractorsUIService
    {
    }
}
