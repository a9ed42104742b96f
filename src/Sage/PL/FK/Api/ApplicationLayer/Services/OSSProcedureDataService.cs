using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.Interfaces.DTO;
using Sage.PL.FK.Api.Interfaces.Repositories;
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Dane procedury OSS: dokumenty kwartału przeliczone na euro po kursach EBC, zapisane pod
    /// identyfikatorem wyliczenia.
    /// </summary>
    public class OSSProcedureDataService : IOSSProcedureDataService
    {
        private const string Euro = "EUR";

        private readonly IOSSProcedureRepository _ossProcedureRepository;

        public OSSProcedureDataService(IOSSProcedureRepository ossProcedureRepository)
        {
            _ossProcedureRepository = ossProcedureRepository;
        }

        /// <summary>
        /// The currencies other than the euro of the quarter's documents, books and buffer, each
        /// once.
        /// </summary>
        public IEnumerable<string> GetCurrenciesInQuarterlyPeriod(short quarter, short year)
        {
            var dateFrom = GetFirstDayOfQuarter(quarter, year);
            return _ossProcedureRepository.ReadDocuments(dateFrom, dateFrom.AddMonths(3), true)
                .Select(d => d.Currency)
                .Where(c => c != Euro)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Converts the quarter's documents to euro at the rates given (units of the currency for
        /// one euro) and stores them as the calculation guid. Nothing is stored and false is
        /// returned when a document's currency has no rate above 0.
        /// </summary>
        public bool SaveOssDetailedData(short quarter, short year, bool includeDataFromBuffer, Dictionary<string, double> currencies, Guid guid)
        {
            var dateFrom = GetFirstDayOfQuarter(quarter, year);
            var rows = _ossProcedureRepository.ReadDocuments(dateFrom, dateFrom.AddMonths(3), includeDataFromBuffer);
            foreach (var row in rows)
            {
                var rate = 1d;
                if (row.Currency != Euro && !(currencies.TryGetValue(row.Currency, out rate) && rate > 0))
                {
                    return false;
                }

                row.Guid = guid;
                row.ExchangeRate = rate;
                row.NetAmountEur = Math.Round(row.NetAmount / (decimal)rate, 2);
                row.VatAmountEur = Math.Round(row.VatAmount / (decimal)rate, 2);
            }

            _ossProcedureRepository.SaveDetailedData(guid, rows);
            return true;
        }

        public IEnumerable<OSSDetailedDataDTO> GetOSSDetailedData(Guid guid)
        {
            return _ossProcedureRepository.ReadDetailedData(guid);
        }

        private static DateTime GetFirstDayOfQuarter(short quarter, short year)
        {
            return new DateTime(year, (quarter - 1) * 3 + 1, 1);
        }
    }
}
