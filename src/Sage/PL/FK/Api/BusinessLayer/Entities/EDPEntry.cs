namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Wpis EDP utworzony z zapisu na koncie, z kategorią.
    /// </summary>
    public class EDPEntry
    {
        public int Id { get; set; }

        public int AccountingRecordId { get; set; }

        public string Category { get; set; }
    }
}
