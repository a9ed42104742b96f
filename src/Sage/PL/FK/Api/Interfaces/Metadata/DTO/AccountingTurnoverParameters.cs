using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Dane okna parametrów obrotów na kontach.
    /// </summary>
    public class AccountingTurnoverParameters : MetadataDTO
    {
    }
}
