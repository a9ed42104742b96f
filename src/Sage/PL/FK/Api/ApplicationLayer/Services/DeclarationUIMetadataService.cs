using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.DTO;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    /// <summary>
    /// Metadane okien deklaracji; nie podaje własnych metadanych UI ani danych, więc okno używa domyślnych.
    /// </summary>
    public class DeclarationUIMetadataService : IUIMetadataService
    {
        public UIOperationResult GetUIMetadata(ExecuteUIOperationArgs args)
        {
            return new UIOperationResult(args, null, null);
        }

        /// <summary>
        /// A new array is built on every read, so callers may change it without affecting others.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "*Declaration".JoinWithRoot()
                };
            }
        }
    }
}
