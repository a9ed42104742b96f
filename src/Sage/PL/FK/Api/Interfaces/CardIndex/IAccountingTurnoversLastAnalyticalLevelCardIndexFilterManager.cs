using System.Collections.Generic;
using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.CardIndex
{
    /// <summary>
    /// Keeps the parameters of each last analytical level turnovers list and builds its filter and
    /// SQL function parameters from them.
    /// </summary>
    public interface IAccountingTurnoversLastAnalyticalLevelCardIndexFilterManager
    {
        void CreateParametersFor(IUniqueElement uid);

        string GetParametersFor(IUniqueElement uid);

        void SetParametersFor(IUniqueElement uid, string parameters);

        string CreateFilterStringFor(IUniqueElement uid);

        IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement uid);
    }
}
