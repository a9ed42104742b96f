using System;
using System.Collections.Generic;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Parametry wyliczenia danych procedury OSS: rok, kwartał (od 0) i bufor, z kursami walut
    /// wyliczenia. Otwarte bez kontekstu (z menu) po zatwierdzeniu wylicza dane i je pokazuje.
    /// </summary>
    public class OssProcedureViewModel
    {
        private readonly IOssProcedureUIService _ossProcedureUIService;
        private bool _hasContext;

        public OssProcedureViewModel(IOssProcedureUIService ossProcedureUIService)
        {
            _ossProcedureUIService = ossProcedureUIService;
            SelectedYear = DateTime.Today.Year;
            SelectedQuarter = (DateTime.Today.Month - 1) / 3;
        }

        public int SelectedYear { get; set; }

        /// <summary>
        /// Kwartał liczony od 0 (0 to I kwartał).
        /// </summary>
        public int SelectedQuarter { get; set; }

        public bool IsIncludeDataInBuffer { get; set; }

        public bool IsOkButtonEnabled { get; set; } = true;

        public Dictionary<string, double> Currencies { get; private set; }

        /// <summary>
        /// Sets the year and the quarter (1-4) asked for; one out of range keeps the current one.
        /// </summary>
        public void SetOssProcedureContext(short year, short period, Guid guid, Dictionary<string, double> currencies, bool isOkButtonEnabled)
        {
            _hasContext = true;
            if (year >= 1)
            {
                SelectedYear = year;
            }

            if (period >= 1 && period <= 4)
            {
                SelectedQuarter = period - 1;
            }

            Currencies = currencies;
            IsOkButtonEnabled = isOkButtonEnabled;
        }

        public void SetOssProcedureContext(short year, short period, bool takeBuffer, Guid guid, Dictionary<string, double> currencies, bool isOkButtonEnabled)
        {
            SetOssProcedureContext(year, period, guid, currencies, isOkButtonEnabled);
            IsIncludeDataInBuffer = takeBuffer;
        }

        /// <summary>
        /// With a context the choice is left to the caller; without one the chosen quarter's data
        /// is calculated as a new calculation and shown. False keeps the window open.
        /// </summary>
        public bool Confirm()
        {
            if (_hasContext)
            {
                return true;
            }

            var guid = Guid.NewGuid();
            if (!_ossProcedureUIService.SaveOssDetailedData((short)(SelectedQuarter + 1), (short)SelectedYear, IsIncludeDataInBuffer, guid))
            {
                return false;
            }

            _ossProcedureUIService.ShowOssDataInExcel(guid, (short)(SelectedQuarter + 1), (short)SelectedYear);
            return true;
        }
    }
}
