using System;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Dokument procedury OSS w wyliczeniu Guid: kwoty w walucie dokumentu i przeliczone na euro po
    /// kursie EBC.
    /// </summary>
    public class OSSDetailedDataDTO
    {
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public string DocumentNumber { get; set; }

        public string Country { get; set; }

        public string Currency { get; set; }

        public decimal VatRate { get; set; }

        public decimal NetAmount { get; set; }

        public decimal VatAmount { get; set; }

        public double ExchangeRate { get; set; }

        public decimal NetAmountEur { get; set; }

        public decimal VatAmountEur { get; set; }
    }
}
