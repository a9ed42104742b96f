using System;
using Sage.PL.FK.Api.Interfaces;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Example.Host
{
    /// <summary>
    /// The host's program date: the posting date the host works with, and the accounting year that
    /// holds it (0 while the database has no such year).
    /// </summary>
    public class DateProvider : IDateProvider
    {
        private readonly IPeriodRepository _periodRepository;
        private readonly DateTime _postingDate;

        public DateProvider(IPeriodRepository periodRepository, DateTime postingDate)
        {
            _periodRepository = periodRepository;
            _postingDate = postingDate;
        }

        public short GetCurrentYearId()
        {
            return _periodRepository.ReadYearForTerm(_postingDate.Year, _postingDate.Month)?.Id ?? 0;
        }

        public DateTime? GetCurrentPostingDate()
        {
            return _postingDate;
        }
    }
}
