/*
 * Supplies metadata for the accounting turnovers parameters view: GetUIMetadata returns a result
 * holding only the call arguments, and DataXPaths names the parameters root.
 */
using Services = Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.API.DTO;
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.Extensions;

namespace Sage.PL.FK.Api.Module.UIServices
{
    public class AccountingTurnoversUIService : Services.IUIMetadataService
    {
        private Services.IMetadataDTOFactory metadataDTOFactory;

        public AccountingTurnoversUIService(Services.IMetadataDTOFactory metadataDTOFactory)
        {
            this.metadataDTOFactory = metadataDTOFactory;
        }

        /// <summary>
        /// Returns UIOperationResult containing UI and optionaly Data metadata contents.
        /// </summary>
        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            return GetNewUIMetadata(args);
        }

        private UIOperationResult GetNewUIMetadata(ExecuteUIOperationArgs args)
        {
            // UI metadata and data metadata are both passed as null.
            return new UIOperationResult(args, null, null);
        }

        /// <summary>
        /// A new one-element array is built on every read, so callers cannot affect each other.
        /// Adding to the list throws because an array has a fixed size.
        /// </summary>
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
    }
}
