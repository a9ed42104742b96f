using System;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Rok obrachunkowy: kolejne pełne miesiące od DateFrom do DateTo.
    /// </summary>
    public class AccountingYearDTO
    {
        public short Id { get; set; }

        public string Name { get; set; }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }
    }
}
