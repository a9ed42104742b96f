/*
 * Declares CIT8E_4_Declaration, a class with no members, base class or interfaces.
 */
namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.CIT8E.v4
{
    public class CIT8E_4_Declaration
    {
    }
}
