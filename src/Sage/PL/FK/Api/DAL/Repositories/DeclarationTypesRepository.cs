using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.BusinessLayer.Enums;
using Sage.PL.FK.Api.CommonTypes.Helpers;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Rodzaje deklaracji.
    /// </summary>
    public class DeclarationTypesRepository
    {
        /// <summary>
        /// Each kind of <see cref="DeclarationType"/>, its value as the id and its description as
        /// the name, in the order of the enum.
        /// </summary>
        public static IEnumerable<(int Id, string Name)> GetAllMainTypes()
        {
            return Enum.GetValues(typeof(DeclarationType)).Cast<DeclarationType>()
                .Select(t => ((int)t, t.GetDescription()))
                .ToList();
        }
    }
}
