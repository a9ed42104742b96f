/*
 * Implements IDbTransactionFactory; the class declares no members of its own.
 */
using Sage.PL.App.Interfaces.Transactions;

namespace Sage.PL.FK.Api.DAL.Transactions
{
    public class AdoDbContextWrapper : IDbTransactionFactory
    {
    }
}
