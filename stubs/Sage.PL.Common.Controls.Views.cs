// Stand-in for the host's card-index views (Sage.PL.Common.Controls.Views): the card-index control
// around its grid, which exports the grid's rows to Excel and pdf, prints them and copies them; the
// table view of a card-index grid; the view of the user operations history settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Events;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Events;
using Sage.PL.Common.Controls.Commands;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Navigation.Interfaces;
using Unity;

namespace Sage.PL.Common.Controls.Views
{
    public class CardIndexControl : UserControl, IUniqueElement, IExport
    {
        private readonly CardIndexToolBar _toolBar = new CardIndexToolBar();

        public CardIndexControl()
        {
            CardIndexGrid = new CardIndexGridControl();
            DockPanel.SetDock(_toolBar, Dock.Top);
            Content = new DockPanel { Children = { _toolBar, CardIndexGrid } };
            CommandBindings.Add(new CommandBinding(CardIndexGridControlCommands.Refresh, CardIndexGridControlCommands.RefreshExecuted));
            CardIndexGrid.Table.SelectionChanged += (s, e) => SetCommandParameters();
            CardIndexGrid.Table.CurrentCellChanged += (s, e) => SetCommandParameters();
            Loaded += (s, e) => SetCommandParameters();
        }

        public CardIndexGridControl CardIndexGrid { get; }

        /// <summary>
        /// The links of the card index's links panel.
        /// </summary>
        public List<CardIndexLink> CardIndexLinks { get; } = new List<CardIndexLink>();

        public string UniqueId
        {
            get { return CardIndexGrid.UniqueId; }
            set { CardIndexGrid.UniqueId = value; }
        }

        /// <summary>
        /// Shows the rows of the source in the grid, with the card index's buttons (the command
        /// plug-ins registered for its rows) and the shell's command handlers; a filter published
        /// for the card index's id filters the grid.
        /// </summary>
        public void SetSource<T>(ICardIndexQueryableSource<T> source, IUnityContainer container)
            where T : new()
        {
            CardIndexGrid.SetSource(source);
            if (container.IsRegistered<IEventAggregator>())
            {
                container.Resolve<IEventAggregator>().GetEvent<PubSubEvent<UniqueFilterAppliedEvent<T>>>().Subscribe(e =>
                {
                    if (e.UniqueElement?.UniqueId == UniqueId)
                    {
                        SetActiveFilter(e.FilterString);
                    }
                });
            }

            if (container.IsRegistered<IShellNavigator2>() && container.Resolve<IShellNavigator2>() is ShellNavigator shell)
            {
                CommandBindings.AddRange(shell.CommandBindings.OfType<CommandBinding>().ToList());
            }

            _toolBar.ShowCommandPlugins<T>(container, this);
            SetCommandParameters();
        }

        /// <summary>
        /// Filters the grid by the condition and reads its rows again.
        /// </summary>
        public void SetActiveFilter(string filterString)
        {
            CardIndexGrid.FilterString = filterString;
            CardIndexGrid.Refresh();
        }

        public void CopySelectedToClipboard()
        {
            CardIndexGrid.CopySelectedItemsToClipboard();
        }

        /// <summary>
        /// Saves the grid's rows, or only the selected ones when asked and some are selected, to an
        /// xlsx file the user names, offering the given name.
        /// </summary>
        public void ExportGridDataToExcel(string fileName = null, bool onlySelectedRows = false)
        {
            var selected = CardIndexGrid.GetSelectedRowHandles();
            CardIndexGrid.View.ExportToXlsxFile(fileName, onlySelectedRows && selected.Length > 0 ? selected : null);
        }

        /// <summary>
        /// Prints the grid's rows as a pdf: to a file the user names when asked for a separate file,
        /// else to a file opened at once.
        /// </summary>
        public void ExportGridDataToPdf(bool separateFile = false)
        {
            ExportGridDataToPdf(new string[0], separateFile, false, null);
        }

        /// <summary>
        /// As <see cref="ExportGridDataToPdf(bool)"/>, with header lines above the rows and the date
        /// of the printout, on landscape pages when asked.
        /// </summary>
        public void ExportGridDataToPdf(string[] headerLines, bool separateFile, bool landscape, DateTime? date)
        {
            var lines = date.HasValue ? headerLines.Append("Data wydruku: " + date.Value.ToShortDateString()).ToArray() : headerLines;
            if (separateFile)
            {
                CardIndexGrid.View.ExportToPdfFile(null, landscape, lines);
            }
            else
            {
                CardIndexGrid.View.ShowPdf(landscape, lines);
            }
        }

        /// <summary>
        /// Gives the buttons and keys the command parameter of the focused row: the row, the grid,
        /// this control, its data context and the elements it lies in (the view among them).
        /// </summary>
        private void SetCommandParameters()
        {
            var parameter = new CardIndexCommandParam
            {
                CurrentItem = CardIndexGridControl.GetOriginalRow(CardIndexGrid.CurrentItem),
                CurrentItemId = CardIndexGrid.CurrentItem == null ? (long?)null : CardIndexGrid.CurrentRowId,
                Parent = CardIndexGrid,
            };
            parameter.Sources.Add(CardIndexGrid);
            parameter.Sources.Add(this);
            if (DataContext != null)
            {
                parameter.Sources.Add(DataContext);
            }

            for (var parent = Parent; parent != null; parent = LogicalTreeHelper.GetParent(parent))
            {
                parameter.Sources.Add(parent);
            }

            _toolBar.SetCommandParameter(parameter);
        }
    }

    /// <summary>
    /// A link of a card index's links panel: its caption and the command it runs.
    /// </summary>
    public class CardIndexLink
    {
        public string Caption { get; set; }

        public ICommand Command { get; set; }

        /// <summary>
        /// The caption, equal to a text that differs from it only in letter case.
        /// </summary>
        public IgnoreCaseText CaptionIGNORECASE
        {
            get { return new IgnoreCaseText(Caption); }
        }
    }

    public readonly struct IgnoreCaseText : IEquatable<IgnoreCaseText>
    {
        private readonly string _text;

        public IgnoreCaseText(string text)
        {
            _text = text;
        }

        public static bool operator ==(IgnoreCaseText left, IgnoreCaseText right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(IgnoreCaseText left, IgnoreCaseText right)
        {
            return !left.Equals(right);
        }

        public static implicit operator IgnoreCaseText(string text)
        {
            return new IgnoreCaseText(text);
        }

        public bool Equals(IgnoreCaseText other)
        {
            return string.Equals(_text, other._text, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is IgnoreCaseText other && Equals(other);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_text ?? string.Empty);
        }

        public override string ToString()
        {
            return _text;
        }
    }

    /// <summary>
    /// The buttons of a card index: one for each command plug-in registered for its rows that is
    /// shown on the toolbar, and the plug-ins' keys on the element the toolbar serves; all run
    /// their commands with the card index's current command parameter. A plug-in with a menu
    /// opens the menu of the operations the modules give the card index under the menu's name
    /// ("Menu~/!Item"), when clicked or when its command, run last from the element the toolbar
    /// serves, asks for it through its value source. The plug-ins not shown on the toolbar
    /// are offered in the element's context menu ("Menu~/!Item" in a submenu), with the operations
    /// of the menus that no plug-in's button opens.
    /// </summary>
    public class CardIndexToolBar : ToolBar
    {
        private const string MenuPathSeparator = "~/!";

        /// <summary>
        /// The toolbar of the element from which a command was run last.
        /// </summary>
        private static CardIndexToolBar _commandsToolBar;

        private readonly List<Button> _buttons = new List<Button>();
        private readonly List<InputBinding> _inputBindings = new List<InputBinding>();
        private readonly List<MenuItem> _contextMenuItems = new List<MenuItem>();
        private readonly List<(MenuItem Item, CardIndexMenuOperation Operation)> _contextMenuOperations = new List<(MenuItem, CardIndexMenuOperation)>();
        private CardIndexCommandParam _parameter;

        public void ShowCommandPlugins<T>(IUnityContainer container, UIElement target)
        {
            var menuOperationsRegister = container.IsRegistered<ICardIndexMenuOperationsRegister>() ? container.Resolve<ICardIndexMenuOperationsRegister>() as CardIndexMenuOperationsRegister : null;
            var contextMenu = new ContextMenu();
            CommandManager.AddPreviewExecutedHandler(target, (s, e) => _commandsToolBar = this);
            foreach (var plugin in container.ResolveAll<CommandPlugin<T>>().Where(p => p.Command != null || p.MenuName != null))
            {
                if (!plugin.IsSeparator && plugin.IsVisibleOnToolbar?.Invoke() == true)
                {
                    var button = new Button { Content = plugin.Header, Command = plugin.Command, ToolTip = plugin.Tooltip };
                    Items.Add(button);
                    _buttons.Add(button);
                    if (plugin.MenuName != null && menuOperationsRegister != null)
                    {
                        Action showMenu = () => ShowMenu(button, menuOperationsRegister.GetMenuOperations(typeof(T).Name), plugin.MenuName);
                        if (plugin.ValueSource != null)
                        {
                            plugin.ValueSource.MenuRequested += (s, e) =>
                            {
                                if (_commandsToolBar == this)
                                {
                                    showMenu();
                                }
                            };
                        }

                        if (plugin.Command == null)
                        {
                            button.Click += (s, e) => showMenu();
                        }
                    }
                }
                else if (plugin.IsVisibleInContextMenu?.Invoke() == true)
                {
                    var item = AddToContextMenu(contextMenu, plugin.Header, plugin.IsSeparator ? null : plugin.Command);
                    if (item != null)
                    {
                        _contextMenuItems.Add(item);
                    }
                }

                foreach (var gesture in plugin.Command == null ? new InputGesture[0] : plugin.Gestures ?? new InputGesture[0])
                {
                    var binding = new InputBinding(plugin.Command, gesture);
                    target.InputBindings.Add(binding);
                    _inputBindings.Add(binding);
                }
            }

            var buttonMenus = container.Registrations
                .Where(r => r.RegisteredType.IsGenericType && r.RegisteredType.GetGenericTypeDefinition() == typeof(CommandPlugin<>))
                .Select(r => r.RegisteredType.GetProperty(nameof(CommandPlugin<T>.MenuName)).GetValue(container.Resolve(r.RegisteredType, r.Name)))
                .ToList();
            foreach (var operation in menuOperationsRegister?.GetMenuOperations(typeof(T).Name) ?? new List<CardIndexMenuOperation>())
            {
                if (operation.Command != null && !buttonMenus.Contains(GetPath(operation.Path)[0]))
                {
                    _contextMenuOperations.Add((AddToContextMenu(contextMenu, operation.Path, operation.Command), operation));
                }
            }

            if (contextMenu.Items.Count > 0 && target is FrameworkElement element)
            {
                element.ContextMenu = contextMenu;
            }
        }

        public void SetCommandParameter(object parameter)
        {
            _parameter = parameter as CardIndexCommandParam;
            _buttons.ForEach(b => b.CommandParameter = parameter);
            _inputBindings.ForEach(b => b.CommandParameter = parameter);
            _contextMenuItems.ForEach(i => i.CommandParameter = parameter);
            _contextMenuOperations.ForEach(o => o.Item.CommandParameter = CreateOperationParameter(o.Operation));
        }

        /// <summary>
        /// Opens under the button the operations whose path starts with the menu's name, in their
        /// order; each runs with the card index's command parameter and the operation's id.
        /// </summary>
        private void ShowMenu(Button button, IEnumerable<CardIndexMenuOperation> operations, string menuName)
        {
            var menu = new ContextMenu { PlacementTarget = button };
            foreach (var operation in operations.Where(o => o.Path.StartsWith(menuName + MenuPathSeparator)))
            {
                menu.Items.Add(new MenuItem
                {
                    Header = operation.Path.Substring(menuName.Length + MenuPathSeparator.Length),
                    Command = operation.Command,
                    CommandParameter = CreateOperationParameter(operation),
                });
            }

            menu.IsOpen = true;
        }

        /// <summary>
        /// The parameter an operation runs with: the card index's command parameter and the
        /// operation's id.
        /// </summary>
        private CardIndexOperationCommandParam CreateOperationParameter(CardIndexMenuOperation operation)
        {
            var parameter = new CardIndexOperationCommandParam
            {
                CommandId = operation.CommandId,
                CurrentItem = _parameter?.CurrentItem,
                CurrentItemId = _parameter?.CurrentItemId,
                Parent = _parameter?.Parent,
            };
            parameter.SetSources(_parameter?.Sources ?? new List<object>());
            return parameter;
        }

        private static string[] GetPath(string path)
        {
            return path.Split(new[] { MenuPathSeparator }, StringSplitOptions.None);
        }

        /// <summary>
        /// Adds the item at the path ("Menu~/!Item") to the context menu, in the submenus the path
        /// names; a separator when it has no command. Returns the item, or null for a separator.
        /// </summary>
        private static MenuItem AddToContextMenu(ItemsControl menu, string header, ICommand command)
        {
            var path = GetPath(header);
            foreach (var name in path.Take(path.Length - 1))
            {
                var submenu = menu.Items.OfType<MenuItem>().FirstOrDefault(i => Equals(i.Header, name));
                if (submenu == null)
                {
                    submenu = new MenuItem { Header = name };
                    menu.Items.Add(submenu);
                }

                menu = submenu;
            }

            if (command == null)
            {
                menu.Items.Add(new Separator());
                return null;
            }

            var item = new MenuItem { Header = path[path.Length - 1], Command = command };
            menu.Items.Add(item);
            return item;
        }
    }

    public class CardIndexTableView : DevExpress.Xpf.Grid.TableView
    {
        public bool IsSortingEnabled
        {
            get { return DataControl.Table.CanUserSortColumns; }
            set { DataControl.Table.CanUserSortColumns = value; }
        }
    }

    public class UserOperationsHistorySettingsView : UserControl
    {
        public const string Title = "Ustawienia historii operacji użytkowników";
    }
}
