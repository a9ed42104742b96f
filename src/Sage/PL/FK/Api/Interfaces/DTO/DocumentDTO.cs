using System;

namespace Sage.PL.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Dokument roku obrachunkowego z ksiąg (Source 0) albo z bufora (Source 1); KsefGuid wskazuje
    /// fakturę KSeF, z której go zaksięgowano.
    /// </summary>
    public class DocumentDTO
    {
        public int Id { get; set; }

        public short YearId { get; set; }

        public short Source { get; set; }

        public Guid? KsefGuid { get; set; }
    }
}
