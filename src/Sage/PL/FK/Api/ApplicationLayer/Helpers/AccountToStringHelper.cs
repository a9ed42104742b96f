/*
 * Implements IAccountToStringHelper with a class body that declares no members.
 */
using Sage.PL.FK.Api.Interfaces.Helpers;

namespace Sage.PL.FK.Api.ApplicationLayer.Helpers
{
    public class AccountToStringHelper : IAccountToStringHelper
    {
    }
}
