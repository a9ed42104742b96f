// Stand-in for the host's Sage.PL.Common.Interfaces.Data contracts.
namespace Sage.PL.Common.Interfaces.Data
{
    public class Contractor
    {
    }
}
