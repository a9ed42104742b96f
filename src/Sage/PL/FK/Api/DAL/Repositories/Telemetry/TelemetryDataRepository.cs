using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories.Telemetry;

namespace Sage.PL.FK.Api.DAL.Repositories.Telemetry
{
    /// <summary>
    /// Dane o wykorzystaniu modułu: liczba wierszy, które przechowuje każda z jego funkcji.
    /// </summary>
    public class TelemetryDataRepository : ITelemetryDataRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public TelemetryDataRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        /// <summary>
        /// The number of rows of each of the module's own data sets, under the data set's name.
        /// </summary>
        public IDictionary<string, string> ReadUsage()
        {
            using var db = new FKDbContext(_connectionStringProvider);
            return new Dictionary<string, int>
            {
                { nameof(db.Declarations), db.Declarations.Count() },
                { nameof(db.EDPEntries), db.EDPEntries.Count() },
                { nameof(db.AccountsMarkers), db.AccountsMarkers.Count() },
                { nameof(db.AccountsMarkersExt), db.AccountsMarkersExt.Count() },
                { nameof(db.AccountsMarkersRPD), db.AccountsMarkersRPD.Count() },
                { nameof(db.OSSDocuments), db.OSSDocuments.Count() },
                { nameof(db.KsefReconciliationTemplates), db.KsefReconciliationTemplates.Count() },
            }.ToDictionary(c => c.Key, c => c.Value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
