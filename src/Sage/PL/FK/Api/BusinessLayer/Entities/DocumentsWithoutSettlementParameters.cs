using System;

namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Parameters of the documents without settlement list.
    /// </summary>
    public class DocumentsWithoutSettlementParameters
    {
        public DateTime PeriodFrom { get; set; }

        public DateTime PeriodTo { get; set; }

        public bool WithBuffer { get; set; }
    }
}
