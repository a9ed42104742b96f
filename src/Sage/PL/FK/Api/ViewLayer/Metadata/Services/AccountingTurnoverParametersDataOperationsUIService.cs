/*
 * Handles the save of the account-turnovers parameters dialog. The confirmed XML is stored in the
 * filter manager under the id held in its Uid element. Then an event for the turnovers tree rows
 * is published, carrying that owner and the filter string built for it. Nothing is written to a
 * repository here.
 */
using System.Collections.Generic;
using Prism.Events;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.ViewLayer.Interfaces.ViewModels;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów obrotów na kontach.
    /// </summary>
    public class AccountingTurnoverParametersDataOperationsUIService : IDataOperationsService
    {
        private readonly IAccountingTurnoversCardIndexFilterManager _filterManager;
        private readonly IEventAggregator _eventAggregator;

        public AccountingTurnoverParametersDataOperationsUIService(IAccountingTurnoversCardIndexFilterManager filterManager, IEventAggregator eventAggregator)
        {
            _filterManager = filterManager;
            _eventAggregator = eventAggregator;
        }

        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "AccountingTurnoverParameters".JoinWithRoot()
                };
            }
        }

        /// <summary>
        /// Keeps the confirmed parameters for their turnovers tree and filters the tree by them.
        /// </summary>
        public OperationResult Save(ExecuteOperationArgs args)
        {
            var owner = new ParametersOwner(args.Data);
            // Stored first, so that CreateFilterStringFor on the next call runs against the
            // parameters just saved for this owner.
            _filterManager.SetParametersFor(owner, args.Data);
            _eventAggregator.GetEvent<PubSubEvent<UniqueFilterAppliedEvent<AccountingTurnoversTreeRow>>>()
                .Publish(new UniqueFilterAppliedEvent<AccountingTurnoversTreeRow>(owner, _filterManager.CreateFilterStringFor(owner)));
            return new OperationResult();
        }
    }
}
