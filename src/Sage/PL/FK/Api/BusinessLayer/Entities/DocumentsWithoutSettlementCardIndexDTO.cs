namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the documents without settlement list.
    /// </summary>
    public class DocumentsWithoutSettlementCardIndexDTO
    {
        public long YearId { get; set; }

        public int DocumentId { get; set; }

        public int IdForSettlement { get; set; }

        public string DocumentSource { get; set; }
    }
}
