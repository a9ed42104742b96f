/*
 * Handles the save of the accounting-record parameters dialog. The confirmed XML first goes to the
 * repository's settings, and the BO and OR components are filled only when that update returns
 * true. The same XML is then stored in the filter manager under the list id read from its Uid
 * element. Last, an event carrying that owner and the filter string built for it is published for
 * the record list.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Prism.Events;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.BusinessLayer.Entities;
using Sage.PL.FK.Api.Interfaces.CardIndex;
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów zapisów na kontach.
    /// </summary>
    public class AccountingRecordParametersDataOperationsUIService : IDataOperationsService
    {
        private readonly IAccountingRecordsCardIndexFilterManager _filterManager;
        private readonly IAccountingRecordsCardIndexRepository _repository;
        private readonly IEventAggregator _eventAggregator;

        public AccountingRecordParametersDataOperationsUIService(IAccountingRecordsCardIndexFilterManager filterManager,
            IAccountingRecordsCardIndexRepository repository, IEventAggregator eventAggregator)
        {
            _filterManager = filterManager;
            _repository = repository;
            _eventAggregator = eventAggregator;
        }

        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "AccountingRecordParameters".JoinWithRoot()
                };
            }
        }

        /// <summary>
        /// Keeps the confirmed parameters for their list, with its BO and OR rows, and filters the
        /// list by them.
        /// </summary>
        public OperationResult Save(ExecuteOperationArgs args)
        {
            // ParametersOwner parses the XML itself, so malformed data throws here before anything
            // is stored.
            var owner = new ParametersOwner(args.Data);
            var parameters = XDocument.Parse(args.Data);
            if (_repository.UpdateAccountingRecordParametersSettings(parameters))
            {
                _repository.FillAccountingRecordsBOORComponentsBO(parameters);
            }

            // Stored before CreateFilterStringFor is called for the same owner, so the filter is
            // built after the new parameters are in place.
            _filterManager.SetParametersFor(owner, args.Data);
            _eventAggregator.GetEvent<PubSubEvent<UniqueFilterAppliedEvent<AccountingRecordsCardIndexDTO>>>()
                .Publish(new UniqueFilterAppliedEvent<AccountingRecordsCardIndexDTO>(owner, _filterManager.CreateFilterStringFor(owner)));
            return new OperationResult();
        }
    }
}
