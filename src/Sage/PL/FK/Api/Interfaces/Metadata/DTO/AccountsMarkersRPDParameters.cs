using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Dane okna parametrów obliczeń RPD.
    /// </summary>
    public class AccountsMarkersRPDParameters : MetadataDTO
    {
        public MetadataField<bool> IncludeBufferData { get; set; }
    }
}
