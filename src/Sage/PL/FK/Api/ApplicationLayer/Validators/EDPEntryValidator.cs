/*
 * Declares the public class EDPEntryValidator, which has no members.
 */
namespace Sage.PL.FK.Api.ApplicationLayer.Validators
{
    public class EDPEntryValidator
    {
    }
}
