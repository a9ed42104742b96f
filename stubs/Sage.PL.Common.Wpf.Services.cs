// Stand-in for the host shell's WPF services (Sage.PL.Common.Wpf.Services): the global resources a
// module adds its styles to.

namespace Sage.PL.Common.Wpf.Services
{
    public class GlobalResourcesManager
    {
        public void RegisterResourceDictionary(System.Windows.ResourceDictionary resourceDictionary)
        {
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
        }
    }
}
