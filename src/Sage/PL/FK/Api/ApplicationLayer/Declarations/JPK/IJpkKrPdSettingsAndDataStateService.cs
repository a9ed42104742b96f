/*
 * Declares no members; JpkKrPdSettingsAndDataStateService is the implementing class.
 */
namespace Sage.PL.FK.Api.ApplicationLayer.Declarations.JPK
{
    public interface IJpkKrPdSettingsAndDataStateService
    {
    }
}
