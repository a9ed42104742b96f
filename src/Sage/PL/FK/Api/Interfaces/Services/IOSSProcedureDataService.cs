/*
 * Contract for quarterly OSS data: listing currency codes for a quarter and year, saving detailed
 * data with a Guid and a currency-to-number map, and reading detailed rows for a Guid.
 */
using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.Interfaces.Services
{
    /// <summary>
    /// Dane procedury OSS.
    /// </summary>
    public interface IOSSProcedureDataService
    {
        IEnumerable<string> GetCurrenciesInQuarterlyPeriod(short quarter, short year);

        bool SaveOssDetailedData(short quarter, short year, bool includeDataFromBuffer, Dictionary<string, double> currencies, Guid guid);

        IEnumerable<OSSDetailedDataDTO> GetOSSDetailedData(Guid guid);
    }
}
