using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Enums;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Słownik znaczników JPK_KR_PD i pozycji rozliczenia podatku dochodowego.
    /// </summary>
    public interface IAccountJpkMarkersRepository
    {
        List<RPDMainPositionDTO> ReadRPDMainPositions();

        List<AccountJpkMarkerDTO> ReadMarkersForUnit(JPK_KR_PD_UnitType? unitType, bool taxMarkers);
    }
}
