namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the EDP entries list.
    /// </summary>
    public class EDPEntryCardIndexDTO
    {
        public int Id { get; set; }

        public long? YearId { get; set; }

        public int? DocumentId { get; set; }

        public int? IdForSettlement { get; set; }

        public byte StatusId { get; set; }

        public string Status { get; set; }

        public int? ExchangeDifferenceDocumentId { get; set; }

        public int? ExchangeDifferenceDocumentPosNum { get; set; }

        public int AccountingRecordId { get; set; }

        public string Category { get; set; }

        /// <summary>
        /// A copy of the row with the same values.
        /// </summary>
        public EDPEntryCardIndexDTO Clone()
        {
            return (EDPEntryCardIndexDTO)MemberwiseClone();
        }
    }
}
