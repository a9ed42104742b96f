// Stand-in for the host's contact persons' repositories
// (Sage.PL.Common.Business.Interfaces.ContactPerson).
namespace Sage.PL.Common.Business.Interfaces.ContactPerson
{
    public interface IContactsDocumentUseRepository
    {
    }
}
