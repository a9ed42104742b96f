/*
 * Drives the OSS procedure screens: a modal chooser for quarter, year and buffer settings, a
 * viewer for calculated detailed data, and saving that data with exchange rates. Saving looks up
 * the currencies used in the quarter, pairs each with its ECB rate and hands them to the data
 * service. On invalid input or a failed save, the chooser is shown with those rates. Viewer
 * windows get a title and a content name built from the same quarter and year.
 */
namespace Sage.PL.FK.Api.Module.UIServices
{
    using JetBrains.Annotations;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.FK.Api.BusinessLayer.Entities;
    using Sage.PL.FK.Api.Interfaces.DTO;
    using Sage.PL.FK.Api.Interfaces.Repositories;
    using Sage.PL.FK.Api.Interfaces.Services;
    using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;
    using Sage.PL.FK.Api.ViewLayer.Views;
    using Sage.PL.Navigation.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    public class OssProcedureUIService : IOssProcedureUIService
    {
        private readonly IServiceFactory serviceFactory;
        private readonly IShellNavigator2 shellNavigator;
        private readonly IOSSProcedureDataService ossProcedureDataService;
        private readonly IECBCurrencyRatesRepository ecbCurrencyRatesRepository;

        public OssProcedureUIService(
            [NotNull] IServiceFactory serviceFactory,
            [NotNull] IShellNavigator2 shellNavigator,
            [NotNull] IOSSProcedureDataService ossProcedureDataService,
            [NotNull] IECBCurrencyRatesRepository ecbCurrencyRatesRepository)
        {
            this.serviceFactory = serviceFactory;
            this.shellNavigator = shellNavigator;
            this.ossProcedureDataService = ossProcedureDataService;
            this.ecbCurrencyRatesRepository = ecbCurrencyRatesRepository;
        }

        /// <summary>
        /// The view is resolved and filled before the navigator is called; the lambda only returns
        /// the prepared control.
        /// </summary>
        public void ShowOSSDataProcedureViewer(IEnumerable<OSSDetailedDataDTO> data, short period, short year)
        {
            var control = this.serviceFactory.Resolve<OssProcedureDataView>();
            control.ViewModel.SetOssProcedureDataContext(data, period, year);
            // E.g. period 2 and year 2021 give the title "Dane dla procedury OSS - II kw.2021" and
            // the content name "2_2021".
            this.shellNavigator.ShowViewAsync(() => { return control; }, new FkOpenViewParams { Title = $"Dane dla procedury OSS{this.GetPeriodInfo(period, year)}", Size = new Size(900, 500), ContentName = this.GetOssProcedureWindowKey(period, year) });
        }

        public bool ShowOSSProcedureDataChooser(ref short year, ref short period, ref bool takeBuffer, bool useDefaultBufferSettings, Guid guid, Dictionary<string, double> currencies = null)
        {
            var control = this.serviceFactory.Resolve<OssProcedureView>();

            // With default buffer settings, the takeBuffer value is not passed to the view model;
            // otherwise it is.
            if (useDefaultBufferSettings)
            {
                control.ViewModel.SetOssProcedureContext(year, period, guid, currencies, isOkButtonEnabled: true);
            }
            else
            {
                control.ViewModel.SetOssProcedureContext(year, period, takeBuffer, guid, currencies, isOkButtonEnabled: true);
            }

            var success = this.shellNavigator.ShowDialog(
                control,
                new OpenViewParams
                {
                    Title = "Parametry wyliczenia deklaracji",
                });

            // Null (closed without a result) and false both return false and leave the ref
            // arguments unchanged.
            if (success.HasValue)
            {
                if (success.Value)
                {
                    year = (short)control.ViewModel.SelectedYear;
                    // The view model's quarter is zero-based, so a selection of 0 is written back
                    // as period 1.
                    period = (short)(control.ViewModel.SelectedQuarter + 1);
                    takeBuffer = control.ViewModel.IsIncludeDataInBuffer;
                    return true;
                }
            }

            return false;
        }

        public void ShowOssDataInExcel(Guid guid, short period, short year)
        {
            // Unlike the viewer overload, the data is loaded here from the service by calculation
            // guid, before the view is created inside the lambda.
            var data = ossProcedureDataService.GetOSSDetailedData(guid);
            shellNavigator.ShowViewAsync(
                () =>
                {
                    var view = this.serviceFactory.Resolve<OssProcedureDataView>();
                    view.ViewModel.SetOssProcedureDataContext(data, period, year);
                    return view;
                },
                new FkOpenViewParams
                {
                    Title = $"Dane dla procedury OSS{this.GetPeriodInfo(period, year)}",
                    Size = new Size(900, 500),
                    ContentName = this.GetOssProcedureWindowKey(period, year)
                });
        }

        /// <summary>
        /// Zapisuje szczegółowe dane procedury OSS z kursami walut; gdy się nie uda, wyświetla wybór parametrów.
        /// </summary>
        /// <param name="quarter">Kwartał (1-4).</param>
        /// <param name="year">Rok.</param>
        /// <param name="includeDataFromBuffer">Czy uwzględnić dane z bufora.</param>
        /// <param name="guid">Identyfikator wyliczenia.</param>
        /// <returns>Flaga true, jeżeli dane zostały zapisane.</returns>
        public bool SaveOssDetailedData(short quarter, short year, bool includeDataFromBuffer, Guid guid)
        {
            // Accepts quarters 1-4 and any year from 1 upward. An invalid pair skips the lookup
            // and the save and goes straight to the chooser.
            bool isValid = (quarter >= 1 && quarter <= 4)
                && (year >= DateTime.MinValue.Year);

            // Currency and exchange value
            var currencies = new Dictionary<string, double>();

            if (isValid)
            {
                var currenciesFromBuffer = ossProcedureDataService.GetCurrenciesInQuarterlyPeriod(quarter, year).ToList();
                // Rates are requested only for the currencies found in the quarter, for that
                // quarter and year.
                var exchangeRates = ecbCurrencyRatesRepository.ReadExchangeRates(quarter, year, currenciesFromBuffer).ToList();

                // Each currency gets its rate, or 0 when the repository returned none, e.g.
                // currencies EUR and SEK with only EUR rated 4.3 give {EUR: 4.3, SEK: 0}.
                // Dictionary.Add throws if a currency appears twice in the list.
                currenciesFromBuffer.ForEach(currency =>
                {
                    var currencyRate = exchangeRates.FirstOrDefault(c => { return c.Currency.Equals(currency); });
                    currencies.Add(currency, currencyRate == null ? 0 : currencyRate.Rate);
                });

                // The service's result replaces the validity flag, so a failed save is handled
                // below the same way as invalid input.
                isValid = ossProcedureDataService.SaveOssDetailedData(quarter, year, includeDataFromBuffer, currencies, guid);
            }

            if (!isValid)
            {
                // On failure the chooser shows the parameters and rates; nothing is saved, so the
                // result stays false whatever the user answers.
                ShowOSSProcedureDataChooser(ref year, ref quarter, ref includeDataFromBuffer, useDefaultBufferSettings: false, guid: guid, currencies: currencies);
            }

            return isValid;
        }

        /// <summary>
        /// Key made from period and year, e.g. "3_2022".
        /// </summary>
        private string GetOssProcedureWindowKey(short period, short year)
        {
            return $"{period}_{year}";
        }

        private string GetPeriodInfo(short period, short year)
        {
            var quarter = string.Empty;

            // Expects the quarter as 1-4, as the chooser and the save use it; any other value
            // leaves the numeral empty, e.g. " - kw.2021".
            switch (period)
            {
                case 1: quarter = "I"; break;
                case 2: quarter = "II"; break;
                case 3: quarter = "III"; break;
                case 4: quarter = "IV"; break;
                default: break;
            }

            return $" - {quarter} kw.{year}";
        }
    }
}
