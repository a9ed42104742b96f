/*
 * Holds the OSS detailed rows shown for one period and year. Data is null until
 * SetOssProcedureDataContext runs.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Dane szczegółowe procedury OSS za kwartał (1-4) roku.
    /// </summary>
    public class OssProcedureDataViewModel
    {
        public List<OSSDetailedDataDTO> Data { get; private set; }

        public short Period { get; private set; }

        public short Year { get; private set; }

        public void SetOssProcedureDataContext(IEnumerable<OSSDetailedDataDTO> data, short period, short year)
        {
            // ToList fixes the rows at the time of this call; a null sequence throws here.
            Data = data.ToList();
            Period = period;
            Year = year;
        }
    }
}
