/*
 * Declares an interface without members, so it requires nothing of implementers.
 */
namespace Sage.PL.FK.Api.Interfaces.Services
{
    public interface ICopyDocumentToAnotherYearValidationService
    {
    }
}
