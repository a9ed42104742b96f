// Stand-in for the host's validation results (Sage.PL.Common.Interfaces.Validation): the errors a
// check found.
using System.Collections.Generic;

namespace Sage.PL.Common.Interfaces.Validation
{
    public class ValidationResult
    {
        public List<string> Errors { get; } = new List<string>();
    }
}
