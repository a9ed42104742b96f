/*
 * Declares the public class FKBasUpdateHandlers, which has no members.
 */
namespace Sage.PL.FK.Api.ApplicationLayer.Services
{
    public class FKBasUpdateHandlers
    {
    }
}
