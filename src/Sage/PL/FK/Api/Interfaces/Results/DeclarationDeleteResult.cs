using System;
using Sage.PL.FK.Api.Interfaces.Enums;

namespace Sage.PL.FK.Api.Interfaces.Results
{
    /// <summary>
    /// Sprawdzenie lub usunięcie jednej deklaracji i jej e-dokumentu.
    /// </summary>
    public class DeclarationDeleteResult
    {
        public int DeclarationId { get; set; }

        public string DeclarationName { get; set; }

        public Guid? EDeclarationGuid { get; set; }

        public Guid? JpkGuid { get; set; }

        public DeclarationDeleteObstacle DeleteObstacle { get; set; }

        public DeclarationDeleteStatus DeleteStatus { get; set; }

        public DeclarationDeleteStatus EDeleteStatus { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Przejmuje wynik usuwania z innego wiersza tej deklaracji.
        /// </summary>
        public void CopyFrom(DeclarationDeleteResult result)
        {
            DeleteStatus = result.DeleteStatus;
            EDeleteStatus = result.EDeleteStatus;
            Message = result.Message;
        }
    }
}
