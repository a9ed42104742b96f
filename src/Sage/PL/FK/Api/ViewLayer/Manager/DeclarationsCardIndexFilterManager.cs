/*
 * Empty class implementing IDeclarationsCardIndexFilterManager; it declares no members itself.
 */
using Sage.PL.FK.Api.Interfaces.CardIndex;

namespace Sage.PL.FK.Api.ViewLayer.Manager
{
    public class DeclarationsCardIndexFilterManager : IDeclarationsCardIndexFilterManager
    {
    }
}
