namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Pozycja główna rozliczenia podatku dochodowego (np. K_1).
    /// </summary>
    public class RPDMainPositionDTO
    {
        public int Id { get; set; }

        public string Symbol { get; set; }

        public string Description { get; set; }
    }
}
