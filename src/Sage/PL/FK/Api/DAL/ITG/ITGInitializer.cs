/*
 * Class with no members; it holds no state and runs nothing.
 */
namespace Sage.PL.FK.Api.DAL.ITG
{
    public class ITGInitializer
    {
    }
}
