using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Dokumenty procedury OSS i zapisane wyliczenia ich danych szczegółowych.
    /// </summary>
    public interface IOSSProcedureRepository
    {
        List<OSSDetailedDataDTO> ReadDocuments(DateTime dateFrom, DateTime dateTo, bool includeBuffer);

        void SaveDetailedData(Guid guid, IEnumerable<OSSDetailedDataDTO> rows);

        List<OSSDetailedDataDTO> ReadDetailedData(Guid guid);
    }
}
