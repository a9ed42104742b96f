/*
 * Implements IKsefDocumentElementsRepository; the class declares no members of its own.
 */
using Symfonia.Business.Cloud.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    public class DocumentKsefElementsRepository : IKsefDocumentElementsRepository
    {
    }
}
