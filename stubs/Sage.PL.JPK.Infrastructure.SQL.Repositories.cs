// Stand-in for the JPK module's subject repository (Sage.PL.JPK.Infrastructure.SQL.Repositories).
using Sage.PL.JPK.ApplicationLayer.Interface;
namespace Sage.PL.JPK.Infrastructure.SQL.Repositories
{
    public class JpkSubjectRepository : IJpkSubjectRepository
    {
    }
}
