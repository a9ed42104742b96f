// Stand-in for the host shell's common contracts (Sage.PL.Common.Interfaces) and the modules
// container it keeps.
using System.Collections.Generic;
using Prism.Modularity;

namespace Sage.PL.Common.Interfaces
{
    public interface IPostInitializableModule
    {
        void PostInitialize();
    }

    public interface IModulesContainer
    {
        void Register(IModule module);
    }

    /// <summary>
    /// Keeps the modules that registered themselves, so the host can post-initialize them.
    /// </summary>
    public class ModulesContainer : IModulesContainer
    {
        public List<IModule> Modules { get; } = new List<IModule>();

        public void Register(IModule module)
        {
            Modules.Add(module);
        }
    }
}
