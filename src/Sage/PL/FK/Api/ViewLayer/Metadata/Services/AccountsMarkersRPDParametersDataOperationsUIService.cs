/*
 * Declares only the data root its dialog binds to, the AccountsMarkersRPDParameters name passed
 * through JoinWithRoot. It implements no save or other operation of its own.
 */
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.FK.Api.ViewLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna parametrów rozliczenia podatku dochodowego.
    /// </summary>
    public class AccountsMarkersRPDParametersDataOperationsUIService : IDataOperationsService
    {
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "AccountsMarkersRPDParameters".JoinWithRoot()
                };
            }
        }
    }
}
