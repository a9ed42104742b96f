/*
 * Declares the public class ImportProfileDTO, which has no members.
 */
namespace Sage.PL.FK.Api.BusinessLayer.DTO
{
    public class ImportProfileDTO
    {
    }
}
