/*
 * Declares a memberless interface that only marks a type.
 */
namespace Sage.PL.FK.Api.ViewLayer.Interfaces.Services
{
    public interface IFkApiValidationInfoUIService
    {
    }
}
