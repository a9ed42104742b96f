// Stand-in for the host's common documents client (Sage.PL.CommonDocuments.Client): its work
// results log.
using Sage.PL.JPK_SF.Interfaces;
namespace Sage.PL.CommonDocuments.Client
{
    public class WorkResultsLogger : IWorkResultsLogger
    {
    }
}
