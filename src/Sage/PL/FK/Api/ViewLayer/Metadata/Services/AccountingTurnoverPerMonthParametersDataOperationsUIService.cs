using Prism.Events;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów obrotów miesięcznych na kontach.
    /// </summary>
    public class AccountingTurnoverPerMonthParametersDataOperationsUIService : IDataOperationsService
    {
        private readonly IAccountingTurnoversPerMonthCardIndexFilterManager _filterManager;
        private readonly IEventAggregator _eventAggregator;

        public AccountingTurnoverPerMonthParametersDataOperationsUIService(IAccountingTurnoversPerMonthCardIndexFilterManager filterManager, IEventAggregator eventAggregator)
        {
            _filterManager = filterManager;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Keeps the confirmed parameters for their list and reads it again; as on its refresh,
        /// the list takes them whole, with no filter of its rows.
        /// </summary>
        public OperationResult Save(ExecuteOperationArgs args)
        {
            var owner = new ParametersOwner(args.Data);
            _filterManager.SetParametersFor(owner, args.Data);
            _eventAggregator.GetEvent<PubSubEvent<UniqueFilterAppliedEvent<AccountingTurnoversPerMonthCardIndexDTO>>>()
                .Publish(new UniqueFilterAppliedEvent<AccountingTurnoversPerMonthCardIndexDTO>(owner, string.Empty));
            return new OperationResult();
        }
    }
}
