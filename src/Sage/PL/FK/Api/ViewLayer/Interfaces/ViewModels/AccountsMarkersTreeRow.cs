namespace Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels
{
    /// <summary>
    /// Wiersz drzewa kont w oknie nadawania znaczników JPK_KR_PD.
    /// </summary>
    public class AccountsMarkersTreeRow
    {
        public int YearId { get; set; }

        public int AccountId { get; set; }

        public string Account { get; set; }
    }
}
