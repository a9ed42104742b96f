/*
 * Supplies the parameter set name and the defaults for last-analytical-level turnovers lists on
 * top of CardIndexFilterManager. Unlike the records, turnovers and per-month managers, it adds no
 * conversion from another list's parameters.
 */
using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.Manager
{
    /// <summary>
    /// Parameters of the last analytical level turnovers lists.
    /// </summary>
    public class AccountingTurnoversLastAnalyticalLevelFilterManager : CardIndexFilterManager, IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager
    {
        public AccountingTurnoversLastAnalyticalLevelFilterManager()
            : base("AccountingTurnoversLastAnalyticalLevelParameters")
        {
        }

        /// <summary>
        /// Uses the same keys as the turnovers defaults. The dictionary is built fresh on each
        /// call, so the period spans the calendar year current at call time.
        /// </summary>
        protected override IDictionary<string, object> GetDefaultParameters()
        {
            return new Dictionary<string, object>
            {
                { "Account", string.Empty },
                { "PeriodFrom", new DateTime(DateTime.Today.Year, 1, 1) },
                { "PeriodTo", new DateTime(DateTime.Today.Year, 12, 31) },
                { "Buffer", false },
                { "YearEndTransfer", false }
            };
        }
    }
}
