using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Keeps the parameters of each accounting records list and builds its filter and SQL
    /// function parameters from them.
    /// </summary>
    public interface IAccountingRecordsCardIndexFilterManager
    {
        void CreateParametersFor(IUniqueElement uid);

        string GetParametersFor(IUniqueElement uid);

        void SetParametersFor(IUniqueElement uid, string parameters);

        string CreateFilterStringFor(IUniqueElement uid);

        IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement uid);

        XDocument CreateParametersFromTurnoversFor(IUniqueElement uid, XDocument turnoversParameters);
    }
}
