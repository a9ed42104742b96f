using System.Collections.Generic;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repository of the opening turnovers list.
    /// </summary>
    public interface IOpeningTurnoversCardIndexRepository
    {
        IDictionary<string, object> GetSqlFunctionParameters();
    }
}
