using System;
using System.Globalization;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.ViewModels.Dialogs
{
    /// <summary>
    /// Okres deklaracji na liście deklaracji: od pierwszego dnia miesiąca PeriodFrom do ostatniego
    /// dnia miesiąca PeriodTo, domyślnie bieżący miesiąc.
    /// </summary>
    public class DeclarationsChoosePeriodViewModel : IFilterSearchComponent
    {
        public DateTime PeriodFrom { get; set; } = DateTime.Today;

        public DateTime PeriodTo { get; set; } = DateTime.Today;

        /// <summary>
        /// E.g. 2024-02-10 to 2024-03-05 gives "[PeriodDate] >= #2024-02-01# And [PeriodDate] &lt;= #2024-03-31#".
        /// </summary>
        public string FilterString
        {
            get
            {
                var from = new DateTime(PeriodFrom.Year, PeriodFrom.Month, 1);
                var to = new DateTime(PeriodTo.Year, PeriodTo.Month, 1).AddMonths(1).AddDays(-1);
                return "[PeriodDate] >= #" + from.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "# And [PeriodDate] <= #" + to.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "#";
            }
        }
    }
}
