/*
 * Carries the note window's values in MetadataField wrappers: two text fields, an importance flag
 * and an integer RecordId.
 */
using Sage.PL.Common.Metadata.API.DTO;

namespace Sage.PL.FK.Api.Interfaces.Metadata.DTO
{
    /// <summary>
    /// Dane okna notatki.
    /// </summary>
    public class AccountNote : MetadataDTO
    {
        public MetadataField<string> Details { get; set; }

        public MetadataField<string> NoteDescription { get; set; }

        public MetadataField<bool> IsImportantNote { get; set; }

        public MetadataField<int> RecordId { get; set; }
    }
}
