// Stand-in for the host's common data types (Sage.PL.Common.Interfaces.Data).
namespace Sage.PL.Common.Interfaces.Data
{
    public class Contractor
    {
    }
}
