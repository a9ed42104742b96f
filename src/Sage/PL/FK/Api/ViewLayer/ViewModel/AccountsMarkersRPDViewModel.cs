using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Wiersze rozliczenia podatku dochodowego z kwotami; obliczenie kwot po potwierdzeniu
    /// parametrów obliczeń.
    /// </summary>
    public class AccountsMarkersRPDViewModel : INotifyPropertyChanged
    {
        private readonly IAccountsMarkersRPDUIService _rpdUIService;

        public AccountsMarkersRPDViewModel(IAccountsMarkersRPDUIService rpdUIService)
        {
            _rpdUIService = rpdUIService;
            Rows = rpdUIService.GetRPDWithAmountsRows().ToList();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public List<AccountsMarkersRPDRow> Rows { get; private set; }

        /// <summary>
        /// Kwoty można edytować i obliczać.
        /// </summary>
        public bool EditMode { get; set; } = true;

        /// <summary>
        /// Uwzględnianie danych z bufora, jak przy ostatnim obliczeniu.
        /// </summary>
        public bool IncludeBuffer { get; private set; }

        /// <summary>
        /// Asks for the calculation parameters; once they are confirmed, calculates the rows'
        /// amounts, saves them and reads the rows again.
        /// </summary>
        public void ShowParametersAndCalculateAmounts()
        {
            var (confirmed, includeBuffer) = _rpdUIService.ShowRPDCalculationParameters(IncludeBuffer);
            if (!confirmed)
            {
                return;
            }

            IncludeBuffer = includeBuffer;
            _rpdUIService.CalculateRPDAmounts(Rows);
            _rpdUIService.SaveRPDData(Rows);
            Rows = _rpdUIService.GetRPDWithAmountsRows().ToList();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Rows)));
        }
    }
}
