using System;
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Dane okna parametrów obrotów na kontach ostatniego poziomu analitycznego.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelParameters : MetadataDTO
    {
        public MetadataField<DateTime> PeriodFrom { get; set; }

        public MetadataField<DateTime> PeriodTo { get; set; }

        public MetadataField<bool> Buffer { get; set; }

        public MetadataField<bool> YearEndTransfer { get; set; }
    }
}
