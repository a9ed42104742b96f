// Stand-in for the JPK and declarations module's repositories (Sage.PL.JPK_SF.Interfaces.Repositories).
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
