using System;
using Sage.PL.Common.Interfaces;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    /// <summary>
    /// Okna kontrahentów w FK. FK nie prowadzi umów kontrahentów, więc nie otwiera ich okna i
    /// zostawia je innym modułom hosta.
    /// </summary>
    public class ContractorsUIService : IContractorsUIService
    {
        public bool ShowContractorAgreementsView(Guid contractorGuid, string name)
        {
            return false;
        }
    }
}
