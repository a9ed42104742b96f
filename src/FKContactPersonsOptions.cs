/*
 * Supplies contact-person options for this module. Group operations and every individual
 * permission are always allowed, while module permission depends on the "Kalendarz" functionality
 * of the "FKF" module licence being enabled.
 */
using System.Linq;
using Sage.PL.Common.Business.Interfaces.ContactPersons;
using Sage.PL.OnlineLicencing.Interfaces;

namespace Sage.PL.FK.Api.Module
{
  public class FKContactPersonsOptions : IContactPersonsOptions
  {
    private readonly System.Lazy<ILicencingManager> _licencingManager;

    /// <summary>
    /// The licencing manager is lazy, so it is only created when module permission is first
    /// checked.
    /// </summary>
    public FKContactPersonsOptions(System.Lazy<ILicencingManager> licencingManager)
    {
      _licencingManager = licencingManager;
    }

    public string ContactPersonMenuItemParentName => "MenuFunction";
    public string ContactManagerGroupName => "";
    public bool CanExecuteGroupOperations()
    {
      return true;
    }

    public bool HasModulePermission()
    {
      return IsCalendarFunctionalityEnabled();
    }

    public string ChangeMarkerPermission => null;

    public bool HasPermission(string permission)
    {
      return true;
    }

    private bool IsCalendarFunctionalityEnabled()
    {
      // Any null along the chain, whether the lazy value, the licence, its functionality list or a
      // missing code match, ends as false.
      var functionality = _licencingManager
        ?.Value
        ?.GetModuleLicence("FKF")
        ?.Functionalities
        ?.FirstOrDefault(f => f.Code == "Kalendarz");
      if (functionality == null)
        return false;
      return functionality.Enabled;
    }
  }
}
