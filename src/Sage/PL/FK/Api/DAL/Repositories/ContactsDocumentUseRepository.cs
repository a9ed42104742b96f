/*
 * Implements IContactsDocumentUseRepository; the class declares no members of its own.
 */
using Sage.PL.Common.Business.Interfaces.ContactPerson;

namespace Sage.PL.FK.Api.DAL.Repositories
{
    public class ContactsDocumentUseRepository : IContactsDocumentUseRepository
    {
    }
}
