using System;
using Sage.PL.Common.Interfaces;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Subjects.ViewLayer.Contractors;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    /// <summary>
    /// Okna kontrahentów w FK: umowy kontrahenta otwiera w oknie umów hosta, zatytułowanym jego
    /// nazwą.
    /// </summary>
    public class ContractorsUIService : IContractorsUIService
    {
        private readonly IShellNavigator2 _shellNavigator;

        public ContractorsUIService(IShellNavigator2 shellNavigator)
        {
            _shellNavigator = shellNavigator;
        }

        public bool ShowContractorAgreementsView(Guid contractorGuid, string name)
        {
            _shellNavigator.ShowViewAsync(() => new ContractorAgreementsView(contractorGuid), new OpenViewParams { Title = name });
            return true;
        }
    }
}
