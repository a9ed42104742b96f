namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Wiersz kartoteki zapisów na kontach.
    /// </summary>
    public class AccountingRecordsCardIndexDTO
    {
        public string Source { get; set; }
    }
}
