// Stand-in for the host's contact-persons contract (Sage.PL.Common.Business.Interfaces.ContactPersons).
namespace Sage.PL.Common.Business.Interfaces.ContactPersons
{
    public interface IContactPersonsOptions
    {
        string ContactPersonMenuItemParentName { get; }

        string ContactManagerGroupName { get; }

        bool CanExecuteGroupOperations();

        bool HasModulePermission();

        string ChangeMarkerPermission { get; }

        bool HasPermission(string permission);
    }
}
