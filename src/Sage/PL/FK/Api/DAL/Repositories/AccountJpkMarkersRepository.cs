using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Sage.PL.Database.Interfaces;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Słownik znaczników JPK_KR_PD i pozycji rozliczenia podatku dochodowego, w kolejności
    /// słownika.
    /// </summary>
    public class AccountJpkMarkersRepository : IAccountJpkMarkersRepository
    {
        private readonly IConnectionStringProvider _connectionStringProvider;

        public AccountJpkMarkersRepository(IConnectionStringProvider connectionStringProvider)
        {
            _connectionStringProvider = connectionStringProvider;
        }

        public List<RPDMainPositionDTO> ReadRPDMainPositions()
        {
            using var db = new FKDbContext(_connectionStringProvider);
            return db.RPDMainPositions.AsNoTracking().OrderBy(p => p.Id).ToList();
        }

        /// <summary>
        /// Znaczniki podatkowe (PD) albo pozostałe; bez rodzaju jednostki wszystkie, z nim te dla
        /// tej jednostki i wspólne.
        /// </summary>
        public List<AccountJpkMarkerDTO> ReadMarkersForUnit(JPK_KR_PD_UnitType? unitType, bool taxMarkers)
        {
            using var db = new FKDbContext(_connectionStringProvider);
            return db.JpkMarkers.AsNoTracking()
                .Where(m => (m.MarkerType == JpkMarkerType.Tax) == taxMarkers)
                .Where(m => unitType == null || m.UnitType == null || m.UnitType == unitType)
                .OrderBy(m => m.Id)
                .ToList();
        }
    }
}
