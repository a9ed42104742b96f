using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.Manager
{
    /// <summary>
    /// Parameters of the accounting turnovers lists.
    /// </summary>
    public class AccountingTurnoversCardIndexFilterManager : CardIndexFilterManager, IAccountingTurnoversCardIndexFilterManager
    {
        public AccountingTurnoversCardIndexFilterManager()
            : base("AccountingTurnoverParameters")
        {
        }

        /// <summary>
        /// Turnovers parameters from records parameters: the same accounts, buffer and year-end
        /// transfer, over the whole months of the records' period.
        /// </summary>
        public void CreateParametersFromRecordsFor(IUniqueElement uid, XDocument recordsParameters)
        {
            var values = ReadParameters(recordsParameters.Root);
            values["YearEndTransfer"] = ReadValue(recordsParameters.Root, "AddAmountsAccountedForFinancialResultAccount", false);
            ExtendPeriodToWholeMonths(values);
            StoreParametersFor(uid, values);
        }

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
