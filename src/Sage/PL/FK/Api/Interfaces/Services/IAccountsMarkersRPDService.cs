using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Kwoty i notatki rozliczenia podatku dochodowego (RPD) bieżącego roku.
    /// </summary>
    public interface IAccountsMarkersRPDService
    {
        IEnumerable<AccountMarkersRPDDTO> GetRPDData();

        void CalculateRPDAmounts(List<AccountMarkersRPDDTO> rows);

        void SaveRPDData(List<AccountMarkersRPDDTO> rows);
    }
}
