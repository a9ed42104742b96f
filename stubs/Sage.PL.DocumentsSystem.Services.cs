// Stand-in for the host's documents system services (Sage.PL.DocumentsSystem.Services): it keeps
// the documents (e-declarations, JPK reports) that the host puts in and finds them by identifier.
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Sage.PL.Documents;

namespace Sage.PL.DocumentsSystem.Services
{
    public static class DocumentsActionManager
    {
        public static List<IDocument> Documents { get; } = new List<IDocument>();

        /// <summary>
        /// The documents whose GUID is among the identifiers given.
        /// </summary>
        public static void GetDocumentsByIds(List<IIdentifier> ids, out List<IDocument> documents)
        {
            documents = Documents.Where(d => ids.Any(i => i.Guid == d.Identifier.Guid)).ToList();
        }
    }
}
