// Stand-in for the host shell's navigator (Sage.PL.Navigation.Interfaces): it opens views, dialogs
// and windows, keeps the routed commands the modules handle, its navigation items and menu items,
// and the internal navigation (the program's menu tree of items with their commands). Nothing is
// drawn here; a dialog or window answers what the example host or a test says the user chose.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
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

        void RegisterCommand(RoutedUICommand command, ExecutedRoutedEventHandler executedRoutedEventHandler, CanExecuteRoutedEventHandler canExecuteRoutedEventHandler);

        void AddNavigationItem(string id, string title, Action execute, Func<bool> canExecute, Func<bool> isVisible, int order);

        void AddMenuItem(string menuName, MenuItem menuItem);
    }

    /// <summary>
    /// An item of the shell's navigation bar.
    /// </summary>
    public class NavigationItem
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public Action Execute { get; set; }

        public Func<bool> CanExecute { get; set; }

        public Func<bool> IsVisible { get; set; }

        public int Order { get; set; }
    }

    public class ShellNavigator : IShellNavigator2
    {
        /// <summary>
        /// The user's answer to a dialog or window: true confirmed, false cancelled, null closed.
        /// </summary>
        public Func<object, OpenViewParams, bool?> Answer { get; set; }

        public List<object> OpenViews { get; } = new List<object>();

        /// <summary>
        /// The shell's command bindings (CommandBinding): every routed command a module handles,
        /// with its handlers. Kept as objects, so that a shell without WPF loaded can be built.
        /// </summary>
        public List<object> CommandBindings { get; } = new List<object>();

        public List<NavigationItem> NavigationItems { get; } = new List<NavigationItem>();

        /// <summary>
        /// The menu items (MenuItem) added to the shell's menus, by menu name.
        /// </summary>
        public List<(string MenuName, object MenuItem)> MenuItems { get; } = new List<(string MenuName, object MenuItem)>();

        public Task<T> ShowViewAsync<T>(Func<T> createView, OpenViewParams openViewParams)
        {
            var view = createView();
            Show(view);
            return Task.FromResult(view);
        }

        public bool? ShowDialog(object view, OpenViewParams openViewParams)
        {
            if (CommandBindings.Count > 0)
            {
                AttachCommandBindings(view);
            }

            return Answer?.Invoke(view, openViewParams);
        }

        public bool? ShowWindow(object view, OpenViewParams openViewParams)
        {
            Show(view);
            return Answer?.Invoke(view, openViewParams);
        }

        private void Show(object view)
        {
            if (CommandBindings.Count > 0)
            {
                AttachCommandBindings(view);
            }

            OpenViews.Add(view);
        }

        /// <summary>
        /// Gives a view the shell's command bindings, so that the modules' handlers run for the
        /// commands raised in it, with the view as their sender.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AttachCommandBindings(object view)
        {
            if (view is UIElement element)
            {
                element.CommandBindings.AddRange(CommandBindings);
            }
        }

        public void RegisterCommand(RoutedUICommand command, ExecutedRoutedEventHandler executedRoutedEventHandler, CanExecuteRoutedEventHandler canExecuteRoutedEventHandler)
        {
            CommandBindings.Add(new CommandBinding(command, executedRoutedEventHandler, canExecuteRoutedEventHandler));
        }

        public void AddNavigationItem(string id, string title, Action execute, Func<bool> canExecute, Func<bool> isVisible, int order)
        {
            NavigationItems.Add(new NavigationItem { Id = id, Title = title, Execute = execute, CanExecute = canExecute, IsVisible = isVisible, Order = order });
        }

        public void AddMenuItem(string menuName, MenuItem menuItem)
        {
            MenuItems.Add((menuName, menuItem));
        }
    }

    /// <summary>
    /// An item of the program's menu tree: its title, its path ("Raporty\Konta\") and the command
    /// it runs.
    /// </summary>
    public class InternalNavigationItem
    {
        public InternalNavigationItem(string title, string path, ICommand command)
        {
            Title = title;
            Path = path;
            Command = command;
        }

        public string Title { get; }

        public string Path { get; }

        public ICommand Command { get; }

        public int Order { get; set; }

        public string Style { get; set; }
    }

    public interface IInternalNavigationService
    {
        void RegisterNavigationItem(InternalNavigationItem item);
    }

    /// <summary>
    /// Keeps the items of the program's menu tree the modules register.
    /// </summary>
    public class InternalNavigationService : IInternalNavigationService
    {
        public List<InternalNavigationItem> Items { get; } = new List<InternalNavigationItem>();

        public void RegisterNavigationItem(InternalNavigationItem item)
        {
            Items.Add(item);
        }
    }
}
