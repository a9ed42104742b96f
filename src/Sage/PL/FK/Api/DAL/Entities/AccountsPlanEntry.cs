using Sage.PL.FK.Api.BusinessLayer.Enums;

namespace Sage.PL.FK.Api.DAL.Entities
{
    /// <summary>
    /// An account of the accounts plan of one financial year.
    /// </summary>
    public class AccountsPlanEntry
    {
        public int id { get; set; }

        public int rokId { get; set; }

        public string konto { get; set; }

        public string nazwa { get; set; }

        /// <summary>
        /// Rodzaj analityki konta: zwykłe konto, słownik albo kartoteka.
        /// </summary>
        public AccountType typ { get; set; }
    }
}
