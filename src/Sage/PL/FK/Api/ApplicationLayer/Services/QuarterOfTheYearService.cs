/*
 * Maps any date to the first and last day of its calendar quarter.
 */
using System;
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class QuarterOfTheYearService : IQuarterOfTheYearService
    {
        public (DateTime start, DateTime end) GetQuarterDateRange(DateTime date)
        {
            // Integer division floors the month. For August, (8-1)/3*3+1 = 7, so the range runs
            // from July 1 to September 30.
            var start = new DateTime(date.Year, (date.Month - 1) / 3 * 3 + 1, 1);
            return (start, start.AddMonths(3).AddDays(-1));
        }
    }
}
