// Stand-in for the host's Sage.PL.Common.Business.Interfaces.Enumerators contracts.
namespace Sage.PL.Common.Business.Interfaces.Enumerators
{
    public class BalanceTypes
    {
    }
}
