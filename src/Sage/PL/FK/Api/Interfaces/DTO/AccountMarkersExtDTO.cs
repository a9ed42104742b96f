namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Nadpisane znaczniki KR konta w roku obrachunkowym.
    /// </summary>
    public class AccountMarkersExtDTO
    {
        public int Id { get; set; }

        public int YearId { get; set; }

        public int AccountId { get; set; }

        public string Account { get; set; }

        public string JpkMarkerKR1 { get; set; }

        public string JpkMarkerKR2 { get; set; }
    }
}
