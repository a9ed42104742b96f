using System;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Kurs referencyjny EBC: ile jednostek waluty za jedno euro w dniu publikacji.
    /// </summary>
    public class ECBCurrencyRateDTO
    {
        public int Id { get; set; }

        public string Currency { get; set; }

        public DateTime Date { get; set; }

        public double Rate { get; set; }
    }
}
