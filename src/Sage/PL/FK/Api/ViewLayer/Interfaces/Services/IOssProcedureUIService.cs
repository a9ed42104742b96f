/*
 * Declares the OSS procedure UI calls. A chooser returns the year, period and buffer flag through
 * ref arguments. The detailed data can then be viewed, exported to Excel or saved. The chooser,
 * the export and the save take a Guid, and the chooser's currencies default to null.
 */
using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.Interfaces.DTO;

namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IOssProcedureUIService
    {
        void ShowOSSDataProcedureViewer(IEnumerable<OSSDetailedDataDTO> data, short period, short year);

        bool ShowOSSProcedureDataChooser(ref short year, ref short period, ref bool takeBuffer, bool useDefaultBufferSettings, Guid guid, Dictionary<string, double> currencies = null);

        void ShowOssDataInExcel(Guid guid, short period, short year);

        bool SaveOssDetailedData(short quarter, short year, bool includeDataFromBuffer, Guid guid);
    }
}
