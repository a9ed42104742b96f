/*
 * Declares the IContractorRepository interface, which has no members to implement.
 */
namespace Sage.PL.FK.Api.Interfaces.Repositories.Contractors
{
    public interface IContractorRepository
    {
    }
}
