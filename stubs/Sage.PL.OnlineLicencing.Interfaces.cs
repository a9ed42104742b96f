// Stand-in for the host's online licencing (Sage.PL.OnlineLicencing.Interfaces). The licence
// server is not rebuilt: the manager always refuses, it knows no module licence; the module's
// licence code provider knows no code and the functionalities service grants nothing. Also the
// information on the machine the program is licensed to (its target).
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

    /// <summary>
    /// Grants no licensed functionality.
    /// </summary>
    public class FunctionalitiesService : IFunctionalitiesService
    {
    }

    public interface IModuleLicenceCodeProvider
    {
        string ModuleLicenceCode { get; }
    }

    /// <summary>
    /// Knows no module licence code.
    /// </summary>
    public class ModuleLicenceCodeProvider : IModuleLicenceCodeProvider
    {
        public string ModuleLicenceCode
        {
            get { return null; }
        }
    }

    public class TargetInfo
    {
        public string TargetId { get; set; }
    }

    public interface ITargetInfoProvider
    {
        TargetInfo GetTargetInfo();
    }

    /// <summary>
    /// Answers the target information the host was given; null when it has none.
    /// </summary>
    public class TargetInfoProvider : ITargetInfoProvider
    {
        public TargetInfo TargetInfo { get; set; }

        public TargetInfo GetTargetInfo()
        {
            return TargetInfo;
        }
    }
}
