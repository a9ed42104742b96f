// Stand-in for the host's Sage.PL.Common.Business.Interfaces.ContactPerson contracts.
namespace Sage.PL.Common.Business.Interfaces.ContactPerson
{
    public interface IContactsDocumentUseRepository
    {
    }
}
