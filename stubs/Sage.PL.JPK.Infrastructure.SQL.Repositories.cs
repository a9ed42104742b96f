// Stand-in for the host's Sage.PL.JPK.Infrastructure.SQL.Repositories contracts.
using Sage.PL.JPK.ApplicationLayer.Interface;
namespace Sage.PL.JPK.Infrastructure.SQL.Repositories
{
    public class JpkSubjectRepository : IJpkSubjectRepository
    {
    }
}
