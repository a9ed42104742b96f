// Stand-in for the host shell's navigator (Sage.PL.Navigation.Interfaces): it opens views, dialogs
// and windows. Nothing is drawn here; a dialog or window answers what the example host or a test
// says the user chose.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Sage.PL.App.Interfaces.Enums;

namespace Sage.PL.Navigation.Interfaces
{
    public class OpenViewParams
    {
        public string Title { get; set; }

        public WindowLayoutType WindowLayoutType { get; set; }

        public Size Size { get; set; }

        /// <summary>
        /// Key of the content shown, telling apart windows of the same view.
        /// </summary>
        public string ContentName { get; set; }
    }

    public interface IShellNavigator2
    {
        Task<T> ShowViewAsync<T>(Func<T> createView, OpenViewParams openViewParams);

        bool? ShowDialog(object view, OpenViewParams openViewParams);

        bool? ShowWindow(object view, OpenViewParams openViewParams);
    }

    public class ShellNavigator : IShellNavigator2
    {
        /// <summary>
        /// The user's answer to a dialog or window: true confirmed, false cancelled, null closed.
        /// </summary>
        public Func<object, OpenViewParams, bool?> Answer { get; set; }

        public List<object> OpenViews { get; } = new List<object>();

        public Task<T> ShowViewAsync<T>(Func<T> createView, OpenViewParams openViewParams)
        {
            var view = createView();
            OpenViews.Add(view);
            return Task.FromResult(view);
        }

        public bool? ShowDialog(object view, OpenViewParams openViewParams)
        {
            return Answer?.Invoke(view, openViewParams);
        }

        public bool? ShowWindow(object view, OpenViewParams openViewParams)
        {
            OpenViews.Add(view);
            return Answer?.Invoke(view, openViewParams);
        }
    }

    public interface IInternalNavigationService
    {
    }

    public class InternalNavigationItem
    {
    }
}
