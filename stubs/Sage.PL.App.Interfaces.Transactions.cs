// Stand-in for the host's Sage.PL.App.Interfaces.Transactions contracts.
namespace Sage.PL.App.Interfaces.Transactions
{
    public interface IDbTransactionFactory
    {
    }
}
