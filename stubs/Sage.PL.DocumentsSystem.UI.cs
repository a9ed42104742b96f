// Stand-in for the host's documents system wizards (Sage.PL.DocumentsSystem.UI): deleting documents.
using System.Collections.Generic;
using Lorvomex.Common.Defs;
using Sage.PL.Documents;
using Sage.PL.DocumentsSystem.Services;

namespace Sage.PL.DocumentsSystem.UI
{
    public static class DocumentsWizardService
    {
        public static void PerformDeleteDocuments(CResult result, List<IDocument> documents)
        {
            foreach (var document in documents)
            {
                DocumentsActionManager.Documents.Remove(document);
            }
        }
    }
}
