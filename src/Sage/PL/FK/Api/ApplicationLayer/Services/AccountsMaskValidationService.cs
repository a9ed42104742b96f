/*
 * Implements IAccountsMaskValidationService with a class body that declares no members.
 */
using Sage.PL.FK.Api.Interfaces.Services;

namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class AccountsMaskValidationService : IAccountsMaskValidationService
    {
    }
}
