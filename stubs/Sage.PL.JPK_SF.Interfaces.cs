// Stand-in for the host's Sage.PL.JPK_SF.Interfaces contracts.
namespace Sage.PL.JPK_SF.Interfaces
{
    public interface IWorkResultsLogger
    {
    }
}
