using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Dane okna parametrów nadawania znaczników JPK_KR_PD.
    /// </summary>
    public class AccountsMarkersParameters : MetadataDTO
    {
        /// <summary>
        /// Pokazuj tylko konta z nadanymi znacznikami.
        /// </summary>
        public MetadataField<bool> ShowOnlyAssignedPositions { get; set; }
    }
}
