/*
 * Declares the IAccountToStringHelper interface, which has no members to implement.
 */
namespace Sage.PL.FK.Api.Interfaces.Helpers
{
    public interface IAccountToStringHelper
    {
    }
}
