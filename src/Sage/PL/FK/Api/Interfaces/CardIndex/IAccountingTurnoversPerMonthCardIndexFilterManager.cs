using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Keeps the parameters of each accounting turnovers per month list and builds its SQL
    /// function parameters from them.
    /// </summary>
    public interface IAccountingTurnoversPerMonthCardIndexFilterManager
    {
        string GetParametersFor(IUniqueElement uid);

        void SetParametersFor(IUniqueElement uid, string parameters);

        IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement uid);

        XDocument CreateParametersFromTurnoversFor(IUniqueElement uid, XDocument turnoversParameters, string account);
    }
}
