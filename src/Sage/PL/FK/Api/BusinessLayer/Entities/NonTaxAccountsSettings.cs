using System.Collections.Generic;

namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Wybrane konta niepodatkowe.
    /// </summary>
    public class NonTaxAccountsSettings
    {
        public List<NonTaxAccountDTO> Accounts { get; set; }
    }
}
