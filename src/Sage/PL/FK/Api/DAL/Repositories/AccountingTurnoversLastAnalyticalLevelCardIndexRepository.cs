using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repository of the last analytical level turnovers list.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelCardIndexRepository : IAccountingTurnoversLastAnalyticalLevelCardIndexRepository
    {
    }
}
