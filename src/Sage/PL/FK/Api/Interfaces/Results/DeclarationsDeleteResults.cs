using System.Collections.Generic;
using System.Linq;
using Sage.PL.FK.Api.Interfaces.Enums;

namespace Sage.PL.FK.Api.Interfaces.Results
{
    /// <summary>
    /// Wyniki sprawdzenia lub usunięcia deklaracji, po jednym na deklarację.
    /// </summary>
    public class DeclarationsDeleteResults : List<DeclarationDeleteResult>
    {
        public bool Aborted { get; set; }

        public bool Error
        {
            get
            {
                return this.Any(r => r.DeleteStatus == DeclarationDeleteStatus.Error);
            }
        }
    }
}
