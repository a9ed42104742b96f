/*
 * Declares ITGInitializer, a class with no members, base type or interface.
 */
namespace Sage.PL.FK.Api.DAL.Sage50.ITG
{
    public class ITGInitializer
    {
    }
}
