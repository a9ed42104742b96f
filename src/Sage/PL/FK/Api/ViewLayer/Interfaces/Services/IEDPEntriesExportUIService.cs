namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IEDPEntriesExportUIService
    {
        /// <summary>
        /// Saves the tax exchange-rate differences of the EDP entries to a pdf file for JPK_KR_PD.
        /// </summary>
        void ExportExchangeRateDifferencesForJpkKrPdToPDF();
    }
}
