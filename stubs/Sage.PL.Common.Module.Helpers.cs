// Stand-in for the host shell's module helpers (Sage.PL.Common.Module.Helpers): a module adds buttons
// (command plug-ins) and filter side bars to the card index of a row type by registering their
// descriptions in the container, where the card index of that row type finds them all.
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Sage.PL.App.Interfaces.Commands;
using Unity;

namespace Sage.PL.Common.Module.Helpers
{
    /// <summary>
    /// A button of the card index of rows <typeparamref name="T"/>: a toolbar button, a context menu
    /// item, or both; a separator; or a button that opens the menu of the operations whose path
    /// starts with its menu name.
    /// </summary>
    public class CommandPlugin<T>
    {
        public string Name { get; set; }

        public string Header { get; set; }

        public string IconGeometryResourceKey { get; set; }

        public string Tooltip { get; set; }

        public string MenuName { get; set; }

        public Orientation? MenuOrientation { get; set; }

        public RoutedUICommand Command { get; set; }

        public Func<bool> IsVisibleOnToolbar { get; set; }

        public Func<bool> IsVisibleInContextMenu { get; set; }

        public CommandWrapperPluginValueSource ValueSource { get; set; }

        public InputGesture[] Gestures { get; set; }

        public bool IsSeparator { get; set; }
    }

    public static class CommandPluginsRegistration
    {
        public static void RegisterCommandPlugin<T>(this IUnityContainer container, string header, string iconGeometryResourceKey, RoutedUICommand command,
            Func<bool> isVisibleOnToolbar, Func<bool> isVisibleInContextMenu, params InputGesture[] gestures)
        {
            Register(container, new CommandPlugin<T> { Header = header, IconGeometryResourceKey = iconGeometryResourceKey, Command = command, IsVisibleOnToolbar = isVisibleOnToolbar, IsVisibleInContextMenu = isVisibleInContextMenu, Gestures = gestures });
        }

        public static void RegisterCommandPluginSeparator<T>(this IUnityContainer container, string name, string header, string iconGeometryResourceKey, RoutedUICommand command,
            Func<bool> isVisibleOnToolbar, Func<bool> isVisibleInContextMenu)
        {
            Register(container, new CommandPlugin<T> { Name = name, Header = header, IconGeometryResourceKey = iconGeometryResourceKey, Command = command, IsVisibleOnToolbar = isVisibleOnToolbar, IsVisibleInContextMenu = isVisibleInContextMenu, IsSeparator = true });
        }

        public static void RegisterCommandPluginWithTooltip<T>(this IUnityContainer container, string header, string iconGeometryResourceKey, RoutedUICommand command,
            Func<bool> isVisibleOnToolbar, Func<bool> isVisibleInContextMenu, string tooltip, params InputGesture[] gestures)
        {
            Register(container, new CommandPlugin<T> { Header = header, IconGeometryResourceKey = iconGeometryResourceKey, Command = command, IsVisibleOnToolbar = isVisibleOnToolbar, IsVisibleInContextMenu = isVisibleInContextMenu, Tooltip = tooltip, Gestures = gestures });
        }

        public static void RegisterCommandPluginWithValueSource<T>(this IUnityContainer container, string header, string iconGeometryResourceKey, RoutedUICommand command,
            Func<bool> isVisibleOnToolbar, Func<bool> isVisibleInContextMenu, CommandWrapperPluginValueSource valueSource, params InputGesture[] gestures)
        {
            Register(container, new CommandPlugin<T> { Header = header, IconGeometryResourceKey = iconGeometryResourceKey, Command = command, IsVisibleOnToolbar = isVisibleOnToolbar, IsVisibleInContextMenu = isVisibleInContextMenu, ValueSource = valueSource, Gestures = gestures });
        }

        public static void RegisterCommandPluginWithCommandAndMenu<T>(this IUnityContainer container, string header, string iconGeometryResourceKey, string tooltip, string menuName,
            RoutedUICommand command, Func<bool> isVisibleInContextMenu, CommandWrapperPluginValueSource valueSource, params InputGesture[] gestures)
        {
            Register(container, new CommandPlugin<T> { Header = header, IconGeometryResourceKey = iconGeometryResourceKey, Tooltip = tooltip, MenuName = menuName, Command = command, IsVisibleOnToolbar = () => true, IsVisibleInContextMenu = isVisibleInContextMenu, ValueSource = valueSource, Gestures = gestures });
        }

        public static void RegisterCommandPluginWithMenu<T>(this IUnityContainer container, string header, string iconGeometryResourceKey, Orientation menuOrientation, string name, string menuName)
        {
            Register(container, new CommandPlugin<T> { Name = name, Header = header, IconGeometryResourceKey = iconGeometryResourceKey, MenuOrientation = menuOrientation, MenuName = menuName, IsVisibleOnToolbar = () => true });
        }

        private static void Register<T>(IUnityContainer container, CommandPlugin<T> plugin)
        {
            container.RegisterInstance(Guid.NewGuid().ToString(), plugin);
        }
    }

    /// <summary>
    /// The filter side bar of the card index of rows <typeparamref name="T"/>: one filter, several
    /// filters, or several filters each applied only to the list of its unique element.
    /// </summary>
    public class FiltersSideBar<T>
    {
        public bool Multiple { get; set; }

        public bool Unique { get; set; }

        public bool Visible { get; set; }

        public bool Expanded { get; set; }
    }

    public static class MethodExtensionForSideBarsPluginsRegistration
    {
        public static void RegisterFiltersSideBar<T>(this IUnityContainer container)
        {
            container.RegisterInstance(new FiltersSideBar<T> { Visible = true });
        }

        public static void RegisterMultipleFiltersSideBar<T>(this IUnityContainer container, bool visible, bool expanded)
        {
            container.RegisterInstance(new FiltersSideBar<T> { Multiple = true, Visible = visible, Expanded = expanded });
        }

        public static void RegisterMultipleUniqueFiltersSideBar<T>(this IUnityContainer container, bool visible, bool expanded)
        {
            container.RegisterInstance(new FiltersSideBar<T> { Multiple = true, Unique = true, Visible = visible, Expanded = expanded });
        }
    }
}
