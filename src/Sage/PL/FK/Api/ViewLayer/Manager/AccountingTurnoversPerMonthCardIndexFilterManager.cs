using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.Manager
{
    /// <summary>
    /// Parameters of the accounting turnovers per month lists.
    /// </summary>
    public class AccountingTurnoversPerMonthCardIndexFilterManager : CardIndexFilterManager, IAccountingTurnoversPerMonthCardIndexFilterManager
    {
        public AccountingTurnoversPerMonthCardIndexFilterManager()
            : base("AccountingTurnoverPerMonthParameters")
        {
        }

        /// <summary>
        /// Per month parameters for one account from turnovers parameters: their period, buffer and
        /// year-end transfer, all currencies.
        /// </summary>
        public XDocument CreateParametersFromTurnoversFor(IUniqueElement uid, XDocument turnoversParameters, string account)
        {
            var values = ReadParameters(turnoversParameters.Root);
            values["Account"] = account;
            return StoreParametersFor(uid, values);
        }

        protected override IDictionary<string, object> GetDefaultParameters()
        {
            return new Dictionary<string, object>
            {
                { "Account", string.Empty },
                { "PeriodFrom", new DateTime(DateTime.Today.Year, 1, 1) },
                { "PeriodTo", new DateTime(DateTime.Today.Year, 12, 31) },
                { "Buffer", false },
                { "YearEndTransfer", false },
                { "EXTCurrency", string.Empty }
            };
        }
    }
}
