namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repository of the last analytical level turnovers list.
    /// </summary>
    public interface IAccountingTurnoversLastAnalyticalLevelCardIndexRepository
    {
    }
}
