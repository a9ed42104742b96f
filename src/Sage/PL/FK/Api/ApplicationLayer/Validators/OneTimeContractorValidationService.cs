/*
 * Class implementing IOneTimeContractorValidationService; its body declares no members.
 */
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Validators
{
    public class OneTimeContractorValidationService : IOneTimeContractorValidationService
    {
    }
}
