using System;

namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// Dokument sprzedaży objętej procedurą OSS, z ksiąg albo z bufora (InBuffer).
    /// </summary>
    public class OSSDocument
    {
        public int Id { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime Date { get; set; }

        public bool InBuffer { get; set; }

        public string Country { get; set; }

        public string Currency { get; set; }

        public decimal VatRate { get; set; }

        public decimal NetAmount { get; set; }

        public decimal VatAmount { get; set; }
    }
}
