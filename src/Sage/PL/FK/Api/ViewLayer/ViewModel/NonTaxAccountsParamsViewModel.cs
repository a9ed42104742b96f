/*
 * Holds the four parameters of the non-tax accounts statement. A caller sets them through
 * SetContext, or GetNonTaxAccountsParamsViewSettings copies them from the stored settings through
 * the same method.
 */
using System.Linq;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.ViewLayer.ViewModel
{
    /// <summary>
    /// Parametry zestawienia kont niepodatkowych: podane przez wywołującego albo zapisane wcześniej.
    /// </summary>
    public class NonTaxAccountsParamsViewModel
    {
        private readonly IGenericRepository<NonTaxAccountsParamsSettings> _settingsRepository;

        public NonTaxAccountsParamsViewModel(IGenericRepository<NonTaxAccountsParamsSettings> settingsRepository)
        {
            _settingsRepository = settingsRepository;
        }

        public bool IncludeBuffer { get; set; }

        public bool IncludeFinancialResults { get; set; }

        public bool PeriodIncreasing { get; set; }

        public string Period { get; set; }

        /// <summary>
        /// Overwrites all four values at once, including a null period.
        /// </summary>
        public void SetContext(bool includeBuffer, bool includeFinancialResults, bool periodIncreasing, string period)
        {
            IncludeBuffer = includeBuffer;
            IncludeFinancialResults = includeFinancialResults;
            PeriodIncreasing = periodIncreasing;
            Period = period;
        }

        /// <summary>
        /// Takes the saved settings; without any the parameters keep their defaults.
        /// </summary>
        public void GetNonTaxAccountsParamsViewSettings()
        {
            // The always-true filter takes whichever record the repository returns first. With no
            // record, the properties keep their current values, which are false and null if never
            // set.
            var settings = _settingsRepository.Read(s => true).FirstOrDefault();
            if (settings != null)
            {
                SetContext(settings.IncludeBuffer, settings.IncludeFinancialResults, settings.PeriodIncreasing, settings.Period);
            }
        }
    }
}
