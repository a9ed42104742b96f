/*
 * Exposes one data path for this data operations service: CIT8_Section_E_Declaration joined with
 * the root by JoinWithRoot. Each read of DataXPaths builds and returns a new single-element array.
 */
using System.Collections.Generic;
using Sage.PL.Common.Metadata.API.Extensions;
using Sage.PL.Common.Metadata.API.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Metadata.Services
{
    /// <summary>
    /// Operacje na danych okna deklaracji CIT-8 (sekcja E).
    /// </summary>
    public class CIT8_Section_E_DeclarationDataOperationsService : IDataOperationsService
    {
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                {
                    "CIT8_Section_E_Declaration".JoinWithRoot()
                };
            }
        }
    }
}
