namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the accounting turnovers list.
    /// </summary>
    public class AccountingTurnoversCardIndexDTO
    {
        public string Account { get; set; }
    }
}
