/*
 * Empty implementation of IDeclarationsCardIndexFilterTextService; it declares no members itself.
 */
using Sage.PL.FK.Api.ViewLayer.Interfaces.Services;

namespace Sage.PL.FK.Api.ViewLayer.Services
{
    public class DeclarationsCardIndexFilterTextService : IDeclarationsCardIndexFilterTextService
    {
    }
}
