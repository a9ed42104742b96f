/*
 * Declares VIU_DO_Declaration, a class with no members, base class or interfaces.
 */
namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.VIU_DO
{
    public class VIU_DO_Declaration
    {
    }
}
