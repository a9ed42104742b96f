namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the last analytical level turnovers list.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexDTO
    {
        public string Account { get; set; }
    }
}
