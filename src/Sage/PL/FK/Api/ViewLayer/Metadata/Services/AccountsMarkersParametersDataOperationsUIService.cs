/*
 * Handles the save of the JPK_KR_PD marker parameters dialog. The DTO factory turns the confirmed
 * data into an AccountsMarkersParameters object, which is assigned to the injected markers tree
 * view model. No filter manager or event is involved.
 */
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.FK.Api.Interfaces.Metadata.DTO;
using Sage.PL.FK.Api.ViewLayer.ViewModel;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów nadawania znaczników JPK_KR_PD.
    /// </summary>
    public class AccountsMarkersParametersDataOperationsUIService : IDataOperationsService
    {
        private readonly AccountsMarkersTreeViewModel _viewModel;
        private readonly IMetadataDTOFactory _metadataDTOFactory;

        public AccountsMarkersParametersDataOperationsUIService(AccountsMarkersTreeViewModel viewModel, IMetadataDTOFactory metadataDTOFactory)
        {
            _viewModel = viewModel;
            _metadataDTOFactory = metadataDTOFactory;
        }

        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "AccountsMarkersParameters".JoinWithRoot()
                };
            }
        }

        /// <summary>
        /// The confirmed parameters become the markers tree's, which reads its rows again.
        /// </summary>
        public OperationResult Save(ExecuteOperationArgs args)
        {
            // A new object is assigned on every save; the service keeps no state of its own
            // between saves.
            _viewModel.Parameters = _metadataDTOFactory.CreateFromData<AccountsMarkersParameters>(args.Data);
            return new OperationResult();
        }
    }
}
