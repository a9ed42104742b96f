using System.Collections.Generic;
using System.Xml.Linq;
using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Repository of the accounting records list.
    /// </summary>
    public interface IAccountingRecordsCardIndexRepository
    {
        IDictionary<string, object> GetSqlFunctionParameters(IUniqueElement owner);

        IEnumerable<long> ReadSettlementIdsFor(AccountingRecordsCardIndexRepositoryRequest request);

        /// <summary>
        /// Id wierszy listy właściciela zapytania wybranych warunkiem WHERE siatki; wiersze BO i OR
        /// mają Id nie większe od zera.
        /// </summary>
        IEnumerable<long> ReadIdsFor(AccountingRecordsCardIndexRepositoryRequest request);

        /// <summary>
        /// Zapisuje parametry listy zapisów pod jej Uid; false, gdy nie mają Uid albo są już tak zapisane.
        /// </summary>
        bool UpdateAccountingRecordParametersSettings(XDocument parameters);

        /// <summary>
        /// Wylicza wiersze BO i OR listy zapisów dla jej parametrów.
        /// </summary>
        void FillAccountingRecordsBOORComponentsBO(XDocument parameters);
    }
}
