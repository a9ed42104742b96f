using System;

namespace Sage.PL.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// A row of the declarations list.
    /// </summary>
    public class DeclarationsCardIndexDTO
    {
        public int Id { get; set; }

        public int DeclarationType { get; set; }

        public string PatternDeclarationName { get; set; }

        public string Period { get; set; }

        public Guid? EDeclarationGuid { get; set; }
    }
}
