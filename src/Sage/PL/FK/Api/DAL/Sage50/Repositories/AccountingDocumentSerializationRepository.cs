/*
 * Implements IAccountingDocumentSerializationRepository for Sage50; declares no members of its
 * own.
 */
using Sage.PL.FK.Api.Interfaces.Repositories;

namespace Sage.PL.FK.Api.DAL.Sage50.Repositories
{
    public class AccountingDocumentSerializationRepository : IAccountingDocumentSerializationRepository
    {
    }
}
