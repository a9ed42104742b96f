using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Repository of the opening turnovers list.
    /// </summary>
    public class OpeningTurnoversCardIndexRepository : IOpeningTurnoversCardIndexRepository
    {
        private readonly IDateProvider _dateProvider;

        public OpeningTurnoversCardIndexRepository(IDateProvider dateProvider)
        {
            _dateProvider = dateProvider;
        }

        /// <summary>
        /// The opening turnovers are those of the current financial year.
        /// </summary>
        public IDictionary<string, object> GetSqlFunctionParameters()
        {
            return new Dictionary<string, object> { { "YearId", _dateProvider.GetCurrentYearId() } };
        }
    }
}
