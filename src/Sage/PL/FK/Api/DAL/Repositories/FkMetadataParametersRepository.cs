using Sage.PL.Common.Business.Interfaces.Metadata.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Implements the metadata IParametersRepository; the class declares no own members.
    /// </summary>
    public class FkMetadataParametersRepository : IParametersRepository
    {
    }
}
