using System;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    public interface IQuarterOfTheYearService
    {
        /// <summary>
        /// Pierwszy i ostatni dzień kwartału, w którym leży data.
        /// </summary>
        (DateTime start, DateTime end) GetQuarterDateRange(DateTime date);
    }
}
