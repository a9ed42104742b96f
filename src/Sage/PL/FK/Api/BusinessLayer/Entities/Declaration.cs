using System;
using Sage.PL.FK.Api.BusinessLayer.Enums;

namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Deklaracja za okres i jej e-dokument: e-deklaracja albo raport JPK.
    /// </summary>
    public class Declaration
    {
        public int Id { get; set; }

        /// <summary>
        /// Rodzaj deklaracji, np. Jpk_V7M.
        /// </summary>
        public string Name { get; set; }

        public DateTime Period { get; set; }

        public bool Correction { get; set; }

        /// <summary>
        /// Stan deklaracji; młodszy bajt 0 oznacza deklarację roboczą, inny zatwierdzoną.
        /// </summary>
        public int State { get; set; }

        public DeclarationEStatus? EStatus { get; set; }

        public bool SentToCloud { get; set; }

        public Guid? EDeclarationGuid { get; set; }

        public Guid? JpkGuid { get; set; }

        /// <summary>
        /// Stan e-dokumentu, gdy jest nim raport JPK; null, gdy deklaracja nie ma JPK.
        /// </summary>
        public DeclarationEStatus? GetJPKStatus()
        {
            return JpkGuid.HasValue ? EStatus : null;
        }
    }
}
