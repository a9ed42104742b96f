// Stand-in for the host's documents (Sage.PL.Documents): a document of the documents system, such
// as an e-declaration or a JPK report.
using Lorvomex.Common.Defs;

namespace Sage.PL.Documents
{
    public interface IDocument
    {
        IIdentifier Identifier { get; }
    }

    public class Document : IDocument
    {
        public IIdentifier Identifier { get; set; }
    }
}
