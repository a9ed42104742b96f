// Stand-in for the host's validation results (Sage.PL.Common.Interfaces.Validation): the errors a
// check found and the outcome of a data operation.
using System.Collections.Generic;

namespace Sage.PL.Common.Interfaces.Validation
{
    public class ValidationResult
    {
        public List<string> Errors { get; } = new List<string>();
    }

    public class OperationResult
    {
        public bool IsError { get; set; }
    }
}
