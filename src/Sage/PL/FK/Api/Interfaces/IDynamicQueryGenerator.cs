/*
 * Declares the IDynamicQueryGenerator interface, which has no members to implement.
 */
namespace Sage.PL.FK.Api.Interfaces
{
    public interface IDynamicQueryGenerator
    {
    }
}
