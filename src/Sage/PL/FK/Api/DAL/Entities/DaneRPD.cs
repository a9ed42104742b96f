/*
 * Class with no members; it carries no data of its own.
 */
namespace Sage.PL.FK.Api.DAL.Entities
{
    public class DaneRPD
    {
    }
}
