// Stand-in for the JPK and declarations module's contracts (Sage.PL.JPK_SF.Interfaces).
namespace Sage.PL.JPK_SF.Interfaces
{
    public interface IWorkResultsLogger
    {
    }
}
