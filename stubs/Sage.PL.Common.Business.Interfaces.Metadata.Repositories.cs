// Stand-in for the host's metadata parameters repository
// (Sage.PL.Common.Business.Interfaces.Metadata.Repositories).
namespace Sage.PL.Common.Business.Interfaces.Metadata.Repositories
{
    public interface IParametersRepository
    {
    }
}
