// Stand-in for the host's Sage.PL.CommonDocuments.Client contracts.
using Sage.PL.JPK_SF.Interfaces;
namespace Sage.PL.CommonDocuments.Client
{
    public class WorkResultsLogger : IWorkResultsLogger
    {
    }
}
