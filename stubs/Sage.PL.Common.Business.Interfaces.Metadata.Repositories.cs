// Stand-in for the host's Sage.PL.Common.Business.Interfaces.Metadata.Repositories contracts.
namespace Sage.PL.Common.Business.Interfaces.Metadata.Repositories
{
    public interface IParametersRepository
    {
    }
}
