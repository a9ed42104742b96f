/*
 * Declares the IDeclarationsCardIndexFilterManager interface, which has no members to implement.
 */
namespace Sage.PL.FK.Api.Interfaces.CardIndex
{
    public interface IDeclarationsCardIndexFilterManager
    {
    }
}
