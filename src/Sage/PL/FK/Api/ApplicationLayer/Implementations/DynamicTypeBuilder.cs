/*
 * Implements IDynamicTypeBuilder with a class body that declares no members.
 */
using Sage.PL.FK.Api.Interfaces;

namespace Sage.PL.FK.Api.ApplicationLayer.Implementations
{
    public class DynamicTypeBuilder : IDynamicTypeBuilder
    {
    }
}
