using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Sage.PL.FK.Api.DAL.DbInterceptors
{
    /// <summary>
    /// Przechwytuje zapytania list zapisów i obrotów na kontach; polecenia przekazuje bez zmian.
    /// </summary>
    public class AccountingCardIndexQueryInterceptor : DbCommandInterceptor
    {
        /// <summary>
        /// Installs the interceptor in the module's database contexts, once.
        /// </summary>
        public static void Initialize()
        {
            FKDbContext.AddInterceptor(new AccountingCardIndexQueryInterceptor());
        }
    }
}
