// Stand-in for the host's online licencing (Sage.PL.OnlineLicencing.Interfaces). The licence
// server is not rebuilt: this manager always refuses, it knows no module licence.
using System.Collections.Generic;

namespace Sage.PL.OnlineLicencing.Interfaces
{
    public interface ILicencingManager
    {
        ModuleLicence GetModuleLicence(string moduleCode);
    }

    public class ModuleLicence
    {
        public string LicenceNumber { get; set; }

        public List<Functionality> Functionalities { get; set; }
    }

    public class Functionality
    {
        public string Code { get; set; }

        public bool Enabled { get; set; }
    }

    public class LicencingManager : ILicencingManager
    {
        public ModuleLicence GetModuleLicence(string moduleCode)
        {
            return null;
        }
    }

    public interface IFunctionalitiesService
    {
    }

    public interface IModuleLicenceCodeProvider
    {
    }

    public interface ITargetInfoProvider
    {
    }
}
