// Stand-in for the host's Sage.PL.JPK_SF.Interfaces.Repositories contracts.
namespace Sage.PL.JPK_SF.Interfaces.Repositories
{
    public interface IDeclarationsRepository
    {
    }

    public interface IJpkReportRepository
    {
    }

    public interface ISpecialFieldsRepository
    {
    }
}
