// Stand-in for the host application's database transactions (Sage.PL.App.Interfaces.Transactions).
namespace Sage.PL.App.Interfaces.Transactions
{
    public interface IDbTransactionFactory
    {
    }
}
