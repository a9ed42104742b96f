/*
 * Returns midnight on the first day of the given date's year and month.
 */
using System;

namespace Sage.PL.FK.Api.CommonTypes.Helpers
{
    public static class DateTimeExtensions
    {
        public static DateTime GetFirstDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }
    }
}
