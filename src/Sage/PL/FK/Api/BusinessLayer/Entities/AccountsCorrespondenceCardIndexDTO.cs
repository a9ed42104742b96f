namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the accounts correspondence list.
    /// </summary>
    public class AccountsCorrespondenceCardIndexDTO
    {
        public long YearId { get; set; }

        public int DocumentId { get; set; }

        public string DocumentSource { get; set; }
    }
}
