using Sage.PL.App.Interfaces;

namespace Sage.PL.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Zapytanie o zapisy: warunek WHERE siatki i jej właściciel.
    /// </summary>
    public class AccountingRecordsCardIndexRepositoryRequest
    {
        public string Subquery { get; set; }

        public IUniqueElement RequestOwner { get; set; }
    }
}
