namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the opening turnovers list: an account with its debit and credit.
    /// </summary>
    public class OpeningTurnoversCardIndexDTO
    {
        public int Id { get; set; }

        public string Account { get; set; }

        public string AccountName { get; set; }

        public bool IsSyntheticAccount { get; set; }

        public bool IsBalanceAccount { get; set; }

        public decimal Debit { get; set; }

        public decimal Credit { get; set; }
    }
}
