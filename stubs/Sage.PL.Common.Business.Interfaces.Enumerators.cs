// Stand-in for the host's business enumerators (Sage.PL.Common.Business.Interfaces.Enumerators): where
// a document stands, as the navigator's document source number (1 the buffer, 0 the books).
namespace Sage.PL.Common.Business.Interfaces.Enumerators
{
    public static class BalanceTypes
    {
        public const int Tax = 0;

        public const int Business = 1;
    }
}
