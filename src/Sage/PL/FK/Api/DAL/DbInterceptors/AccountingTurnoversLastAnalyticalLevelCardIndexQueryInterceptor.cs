using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Sage.PL.FK.Api.DAL.DbInterceptors
{
    /// <summary>
    /// Przechwytuje zapytania listy obrotów na kontach ostatniego poziomu analitycznego; polecenia
    /// przekazuje bez zmian.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor : DbCommandInterceptor
    {
        /// <summary>
        /// Installs the interceptor in the module's database contexts, once.
        /// </summary>
        public static void Initialize()
        {
            FKDbContext.AddInterceptor(new AccountingTurnoversLastAnalyticalLevelCardIndexQueryInterceptor());
        }
    }
}
