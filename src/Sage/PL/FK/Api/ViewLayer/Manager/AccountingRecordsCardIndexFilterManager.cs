/*
 * Derives and stores parameters for the accounting records lists on top of CardIndexFilterManager.
 * Reading, period widening and storing come from the base. This class names its parameter set,
 * supplies the defaults and converts turnovers parameters into records parameters.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.Manager
{
    /// <summary>
    /// Parameters of the accounting records lists.
    /// </summary>
    public class AccountingRecordsCardIndexFilterManager : CardIndexFilterManager, IAccountingRecordsCardIndexFilterManager
    {
        public AccountingRecordsCardIndexFilterManager()
            : base("AccountingRecordParameters")
        {
        }

        /// <summary>
        /// Records parameters from turnovers parameters: the same accounts, buffer and year-end
        /// transfer, over the whole months of the turnovers' period.
        /// </summary>
        public XDocument CreateParametersFromTurnoversFor(IUniqueElement uid, XDocument turnoversParameters)
        {
            var values = ReadParameters(turnoversParameters.Root);
            // Set after the read so the read values cannot overwrite it. The turnovers list keeps
            // this flag as YearEndTransfer, so it is copied over to this list's own key.
            values["AddAmountsAccountedForFinancialResultAccount"] = ReadValue(turnoversParameters.Root, "YearEndTransfer", false);
            ExtendPeriodToWholeMonths(values);
            // Returns the stored document to the caller; the turnovers manager's counterpart,
            // CreateParametersFromRecordsFor, returns nothing.
            return StoreParametersFor(uid, values);
        }

        /// <summary>
        /// Builds a fresh dictionary on each call, so the period follows today's year at call time,
        /// running from 1 January to 31 December.
        /// </summary>
        protected override IDictionary<string, object> GetDefaultParameters()
        {
            return new Dictionary<string, object>
            {
                { "Account", string.Empty },
                { "PeriodFrom", new DateTime(DateTime.Today.Year, 1, 1) },
                { "PeriodTo", new DateTime(DateTime.Today.Year, 12, 31) },
                { "AmountFrom", 0m },
                { "AmountTo", 0m },
                { "Buffer", false },
                { "AddAmountsAccountedForFinancialResultAccount", false }
            };
        }
    }
}
