// Stand-in for DevExpress's WPF grid and tree list (DevExpress.Xpf.Grid): the controls show their
// rows in a WPF DataGrid; a view (table or tree list) exports the shown rows to xlsx (MiniExcel) or
// pdf (PDFsharp), prints them and copies them to the clipboard. A tree node holds its row, its parent
// and its children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Data.Async.Helpers;
using DevExpress.Utils;
using Microsoft.Win32;
using MiniExcelLibs;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.Xpf.Grid
{
    public class TreeListNode : INotifyPropertyChanged
    {
        private bool _isExpanded;

        public TreeListNode()
        {
            Nodes = new TreeListNodeCollection(this);
        }

        public TreeListNode(object content)
            : this()
        {
            Content = content;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Content { get; set; }

        public TreeListNode ParentNode { get; set; }

        public TreeListNodeCollection Nodes { get; }

        public bool HasChildren
        {
            get { return Nodes.Count > 0; }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
                }
            }
        }

        /// <summary>
        /// Depth of the node in the tree: 0 for a root node.
        /// </summary>
        public int ActualLevel
        {
            get { return ParentNode == null ? 0 : ParentNode.ActualLevel + 1; }
        }

        /// <summary>
        /// The node and all nodes under it, parents before their children.
        /// </summary>
        public IEnumerable<TreeListNode> Flatten()
        {
            yield return this;
            foreach (var node in Nodes.SelectMany(n => n.Flatten()))
            {
                yield return node;
            }
        }
    }

    /// <summary>
    /// Children of a node (or the root nodes of a tree list view): a node added here gets the
    /// owner as its parent.
    /// </summary>
    public class TreeListNodeCollection : ObservableCollection<TreeListNode>
    {
        private readonly TreeListNode _owner;

        public TreeListNodeCollection(TreeListNode owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, TreeListNode item)
        {
            item.ParentNode = _owner;
            base.InsertItem(index, item);
        }
    }

    public enum GridFixedNone
    {
        None,
        Left,
        Right,
    }

    public class GridColumn
    {
        public string FieldName { get; set; }

        public object Header { get; set; }

        public bool Visible { get; set; } = true;

        public bool AllowSorting { get; set; } = true;

        public bool AllowFixedBar { get; set; } = true;

        public DefaultBoolean AllowGrouping { get; set; } = DefaultBoolean.Default;

        public ColumnSortOrder SortOrder { get; set; }
    }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }
    }

    /// <summary>
    /// A grid of rows shown in a WPF DataGrid, one column for each grid column.
    /// </summary>
    public abstract class DataControlBase : ContentControl
    {
        public const int InvalidRowHandle = int.MinValue;

        private bool _showLoadingPanel;
        private int _updateLocks;
        private DataViewBase _view;

        protected DataControlBase()
        {
            Table = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = true,
                SelectionMode = DataGridSelectionMode.Extended,
                CanUserAddRows = false,
            };
            Table.GroupStyle.Add(GroupStyle.Default);
            Columns.CollectionChanged += (s, e) => ShowColumns();
            Content = Table;
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public IEnumerable<GridColumn> VisibleColumns
        {
            get { return Columns.Where(c => c.Visible); }
        }

        public DataViewBase View
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
                _view.DataControl = this;
            }
        }

        /// <summary>
        /// The grid's loading panel; hiding it shows the rows again from the grid's data, so a
        /// list whose parameters were stored while it was shown reads its rows.
        /// </summary>
        public bool ShowLoadingPanel
        {
            get
            {
                return _showLoadingPanel;
            }
            set
            {
                var hidden = _showLoadingPanel && !value;
                _showLoadingPanel = value;
                Table.IsEnabled = !value;
                Cursor = value ? Cursors.Wait : null;
                if (hidden)
                {
                    RefreshData();
                }
            }
        }

        /// <summary>
        /// The focused row.
        /// </summary>
        public object CurrentItem
        {
            get { return GetRowData(FocusedItem); }
        }

        public int VisibleRowCount
        {
            get { return Table.Items.Count; }
        }

        /// <summary>
        /// The row with the given handle: its position among the shown rows.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Table.Items.Count ? GetRowData(Table.Items[rowHandle]) : null;
        }

        public object GetCellValue(int rowHandle, GridColumn column)
        {
            return GetValue(GetRow(rowHandle), column.FieldName);
        }

        public int[] GetSelectedRowHandles()
        {
            return Table.SelectedItems.Cast<object>().Select(i => Table.Items.IndexOf(i)).OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Copies the selected rows, or the focused one when none is selected, to the clipboard as
        /// tab-separated text under a line of column headers.
        /// </summary>
        public void CopySelectedItemsToClipboard()
        {
            var handles = GetSelectedRowHandles();
            if (handles.Length == 0 && FocusedItem != null)
            {
                handles = new[] { Table.Items.IndexOf(FocusedItem) };
            }

            var columns = VisibleColumns.ToList();
            var text = new StringBuilder();
            text.AppendLine(string.Join("\t", columns.Select(c => c.Header ?? c.FieldName)));
            foreach (var handle in handles)
            {
                text.AppendLine(string.Join("\t", View.GetDisplayTexts(handle, columns)));
            }

            Clipboard.SetText(text.ToString());
        }

        /// <summary>
        /// Holds back showing the rows again until <see cref="EndDataUpdate"/>.
        /// </summary>
        public void BeginDataUpdate()
        {
            _updateLocks++;
        }

        public void EndDataUpdate()
        {
            if (--_updateLocks == 0)
            {
                RefreshData();
            }
        }

        protected bool IsUpdateLocked
        {
            get { return _updateLocks > 0; }
        }

        /// <summary>
        /// Shows the rows again from the grid's data.
        /// </summary>
        public virtual void RefreshData()
        {
            CollectionViewSource.GetDefaultView(Table.ItemsSource)?.Refresh();
        }

        internal DataGrid Table { get; }

        internal object FocusedItem
        {
            get { return Table.CurrentItem ?? Table.SelectedItem; }
        }

        /// <summary>
        /// Path from a shown item to the row whose fields the columns show.
        /// </summary>
        protected virtual string RowPath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The row of a shown item.
        /// </summary>
        protected virtual object GetRowData(object item)
        {
            return item;
        }

        /// <summary>
        /// The row itself when it is handed out in a proxy, as a row read on another thread is.
        /// </summary>
        public static object GetOriginalRow(object row)
        {
            return row is ReadonlyThreadSafeProxyForObjectFromAnotherThread proxy ? proxy.OriginalRow : row;
        }

        /// <summary>
        /// A field of a row, read through its proxy when it has one.
        /// </summary>
        protected static object GetValue(object row, string fieldName)
        {
            var data = GetOriginalRow(row);
            return data?.GetType().GetProperty(fieldName)?.GetValue(data);
        }

        internal protected virtual void ShowColumns()
        {
            Table.Columns.Clear();
            foreach (var column in Columns)
            {
                Table.Columns.Add(new DataGridTextColumn
                {
                    Header = column.Header ?? column.FieldName,
                    Binding = new Binding(RowPath + column.FieldName),
                    Visibility = column.Visible ? Visibility.Visible : Visibility.Collapsed,
                    CanUserSort = column.AllowSorting,
                    SortMemberPath = RowPath + column.FieldName,
                });
            }
        }
    }

    /// <summary>
    /// A flat grid of the rows of its items source, which can be sorted and grouped by columns.
    /// </summary>
    public class GridControl : DataControlBase
    {
        private IEnumerable _itemsSource;

        public GridControl()
        {
            View = new TableView();
        }

        public IEnumerable ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                _itemsSource = value;
                Table.ItemsSource = value;
            }
        }

        public GridFixedNone FixedNone { get; set; }

        public Visibility FixedNoneBarVisibility { get; set; }

        public double FixedLineWidth { get; set; }

        public object CornerFooterContent { get; set; }

        public bool IsGrouped
        {
            get { return Table.Items.GroupDescriptions?.Count > 0; }
        }

        public void GroupBy(GridColumn column)
        {
            Table.Items.GroupDescriptions.Add(new PropertyGroupDescription(RowPath + column.FieldName));
        }

        public void SortBy(GridColumn column, ColumnSortOrder sortOrder)
        {
            foreach (var other in Columns)
            {
                other.SortOrder = ColumnSortOrder.None;
            }

            column.SortOrder = sortOrder;
            Table.Items.SortDescriptions.Clear();
            if (sortOrder != ColumnSortOrder.None)
            {
                Table.Items.SortDescriptions.Add(new SortDescription(RowPath + column.FieldName,
                    sortOrder == ColumnSortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
            }
        }
    }

    /// <summary>
    /// A tree of nodes; the grid shows the root nodes and the children of expanded nodes, each
    /// row with an expand button.
    /// </summary>
    public class TreeListControl : DataControlBase
    {
        private readonly HashSet<TreeListNode> _watchedNodes = new HashSet<TreeListNode>();

        public TreeListControl()
        {
            View = new TreeListView();
            View.Nodes.CollectionChanged += (s, e) =>
            {
                if (!IsUpdateLocked)
                {
                    RefreshData();
                }
            };
        }

        public new TreeListView View
        {
            get { return (TreeListView)base.View; }
            set { base.View = value; }
        }

        /// <summary>
        /// Shows the root nodes and, under each expanded node, its children.
        /// </summary>
        public override void RefreshData()
        {
            var shown = new List<TreeListNode>();
            foreach (var root in View.Nodes)
            {
                AddShown(root, shown);
            }

            var selected = Table.SelectedItems.Cast<object>().ToList();
            Table.ItemsSource = shown;
            foreach (var node in selected.Intersect(shown))
            {
                Table.SelectedItems.Add(node);
            }
        }

        protected override string RowPath
        {
            get { return nameof(TreeListNode.Content) + "."; }
        }

        protected override object GetRowData(object item)
        {
            return (item as TreeListNode)?.Content;
        }

        internal protected override void ShowColumns()
        {
            base.ShowColumns();
            var expander = new FrameworkElementFactory(typeof(ToggleButton));
            expander.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(TreeListNode.IsExpanded)) { Mode = BindingMode.TwoWay });
            expander.SetBinding(MarginProperty, new Binding(nameof(TreeListNode.ActualLevel)) { Converter = new IndentConverter() });
            expander.SetBinding(VisibilityProperty, new Binding(nameof(TreeListNode.HasChildren)) { Converter = new BooleanToVisibilityConverter() });
            expander.SetValue(WidthProperty, 16.0);
            expander.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            Table.Columns.Insert(0, new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = expander } });
        }

        /// <summary>
        /// Room before a node's expand button: one step for each level.
        /// </summary>
        private sealed class IndentConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return new Thickness((int)value * 16, 0, 0, 0);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private void AddShown(TreeListNode node, List<TreeListNode> shown)
        {
            if (_watchedNodes.Add(node))
            {
                node.PropertyChanged += (s, e) =>
                {
                    if (!IsUpdateLocked)
                    {
                        RefreshData();
                    }
                };
            }

            shown.Add(node);
            if (node.IsExpanded)
            {
                foreach (var child in node.Nodes)
                {
                    AddShown(child, shown);
                }
            }
        }
    }

    /// <summary>
    /// How a grid shows its rows; exports, prints and copies the rows the grid shows.
    /// </summary>
    public abstract class DataViewBase
    {
        static DataViewBase()
        {
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        }

        public DataControlBase DataControl { get; internal set; }

        public bool AllowEditing
        {
            get { return !DataControl.Table.IsReadOnly; }
            set { DataControl.Table.IsReadOnly = !value; }
        }

        public bool AllowColumnMoving
        {
            get { return DataControl.Table.CanUserReorderColumns; }
            set { DataControl.Table.CanUserReorderColumns = value; }
        }

        /// <summary>
        /// Handle of the focused row, or the grid's invalid handle when no row is focused.
        /// </summary>
        public int FocusedRowHandle
        {
            get
            {
                var index = DataControl.Table.Items.IndexOf(DataControl.FocusedItem);
                return index < 0 ? DataControlBase.InvalidRowHandle : index;
            }
        }

        /// <summary>
        /// Writes the shown rows, or the rows with the given handles, to an xlsx file, one column
        /// for each visible grid column.
        /// </summary>
        public void ExportToXlsx(string filePath, IList<int> rowHandles = null)
        {
            var columns = DataControl.VisibleColumns.ToList();
            var rows = (rowHandles ?? Enumerable.Range(0, DataControl.VisibleRowCount))
                .Select(handle => (IDictionary<string, object>)columns
                    .Select((c, i) => (Column: c, Value: GetExportValue(handle, c, i)))
                    .ToDictionary(x => (x.Column.Header ?? x.Column.FieldName).ToString(), x => x.Value))
                .ToList();
            MiniExcel.SaveAs(filePath, rows, overwriteFile: true);
        }

        /// <summary>
        /// Writes the shown rows to a pdf file as a table under the given header lines, over as
        /// many pages as it takes.
        /// </summary>
        public void ExportToPdf(string filePath, params string[] headerLines)
        {
            ExportToPdf(filePath, false, headerLines);
        }

        public void ExportToPdf(string filePath, bool landscape, params string[] headerLines)
        {
            var columns = DataControl.VisibleColumns.ToList();
            var font = new XFont("Arial", 8, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
            var bold = new XFont("Arial", 8, XFontStyleEx.Bold, new XPdfFontOptions(PdfFontEncoding.Unicode));
            const double margin = 30;
            const double lineHeight = 12;
            using (var document = new PdfDocument())
            {
                XGraphics graphics = null;
                double y = 0;
                double columnWidth = 0;
                void NewPage()
                {
                    graphics?.Dispose();
                    var page = document.AddPage();
                    page.Orientation = landscape ? PdfSharp.PageOrientation.Landscape : PdfSharp.PageOrientation.Portrait;
                    graphics = XGraphics.FromPdfPage(page);
                    columnWidth = (page.Width.Point - 2 * margin) / Math.Max(columns.Count, 1);
                    y = margin;
                }

                void WriteLine(IEnumerable<string> cells, XFont lineFont)
                {
                    if (y + lineHeight > graphics.PageSize.Height - margin)
                    {
                        NewPage();
                    }

                    var x = margin;
                    foreach (var cell in cells)
                    {
                        graphics.DrawString(cell ?? string.Empty, lineFont, XBrushes.Black,
                            new XRect(x, y, columnWidth - 2, lineHeight), XStringFormats.TopLeft);
                        x += columnWidth;
                    }

                    y += lineHeight;
                }

                NewPage();
                foreach (var line in headerLines.SelectMany(l => (l ?? string.Empty).Split('\n')))
                {
                    graphics.DrawString(line, bold, XBrushes.Black, new XPoint(margin, y + lineHeight - 2));
                    y += lineHeight;
                }

                y += lineHeight;
                WriteLine(columns.Select(c => (c.Header ?? c.FieldName).ToString()), bold);
                for (var handle = 0; handle < DataControl.VisibleRowCount; handle++)
                {
                    WriteLine(GetDisplayTexts(handle, columns), font);
                }

                graphics.Dispose();
                document.Save(filePath);
            }
        }

        /// <summary>
        /// Asks where to save the rows (or the rows with the given handles) as xlsx, offering the
        /// file name, and saves them there; false when the user gives up.
        /// </summary>
        public bool ExportToXlsxFile(string fileName, IList<int> rowHandles = null)
        {
            var dialog = new SaveFileDialog { FileName = fileName ?? string.Empty, DefaultExt = ".xlsx", Filter = "Skoroszyt programu Excel (*.xlsx)|*.xlsx" };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            ExportToXlsx(dialog.FileName, rowHandles);
            return true;
        }

        /// <summary>
        /// Asks where to save the rows as pdf, offering the file name, and saves them there; false
        /// when the user gives up.
        /// </summary>
        public bool ExportToPdfFile(string fileName, bool landscape, params string[] headerLines)
        {
            var dialog = new SaveFileDialog { FileName = fileName ?? string.Empty, DefaultExt = ".pdf", Filter = "Dokument PDF (*.pdf)|*.pdf" };
            if (dialog.ShowDialog() != true)
            {
                return false;
            }

            ExportToPdf(dialog.FileName, landscape, headerLines);
            return true;
        }

        /// <summary>
        /// Writes the rows as pdf to a new temporary file and opens it, as a printout to look at
        /// and print.
        /// </summary>
        public void ShowPdf(bool landscape, params string[] headerLines)
        {
            var filePath = Path.Combine(Path.GetTempPath(), "Wydruk_" + Guid.NewGuid().ToString("N") + ".pdf");
            ExportToPdf(filePath, landscape, headerLines);
            Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true });
        }

        /// <summary>
        /// Prints the grid as shown, after the user picks a printer.
        /// </summary>
        public void Print()
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(DataControl, DataControl.Name);
            }
        }

        /// <summary>
        /// Opens a window in which the user shows or hides the grid's columns.
        /// </summary>
        public void ShowCustomizationForm()
        {
            var list = new StackPanel();
            foreach (var column in DataControl.Columns)
            {
                var check = new CheckBox { Content = column.Header ?? column.FieldName, IsChecked = column.Visible };
                check.Click += (s, e) =>
                {
                    column.Visible = check.IsChecked == true;
                    DataControl.ShowColumns();
                };
                list.Children.Add(check);
            }

            new Window
            {
                Title = "Wybór kolumn",
                Content = new ScrollViewer { Content = list },
                SizeToContent = SizeToContent.WidthAndHeight,
                Owner = Window.GetWindow(DataControl),
            }.Show();
        }

        /// <summary>
        /// The texts of a shown row's cells; in a tree the first cell is indented by the node's
        /// level.
        /// </summary>
        internal IEnumerable<string> GetDisplayTexts(int rowHandle, IList<GridColumn> columns)
        {
            return columns.Select((c, i) => GetExportValue(rowHandle, c, i)?.ToString() ?? string.Empty);
        }

        protected virtual object GetExportValue(int rowHandle, GridColumn column, int columnIndex)
        {
            return DataControl.GetCellValue(rowHandle, column);
        }
    }

    public class TableView : DataViewBase
    {
        public GridControl Grid
        {
            get { return (GridControl)DataControl; }
        }

        public bool ShowGroupPanel { get; set; } = true;

        public bool AllowGroupExpandCollapse { get; set; } = true;
    }

    public class TreeListView : DataViewBase
    {
        public TreeListView()
        {
            Nodes = new TreeListNodeCollection(null);
        }

        /// <summary>
        /// The root nodes.
        /// </summary>
        public TreeListNodeCollection Nodes { get; }

        public TreeListNode FocusedNode
        {
            get { return DataControl.FocusedItem as TreeListNode; }
        }

        /// <summary>
        /// Every node of the tree, parents before their children.
        /// </summary>
        public IEnumerable<TreeListNode> GetAllNodes()
        {
            return Nodes.SelectMany(n => n.Flatten());
        }

        public IEnumerable<TreeListNode> GetSelectedNodes()
        {
            return DataControl.Table.SelectedItems.OfType<TreeListNode>().ToList();
        }

        public void SelectAll()
        {
            DataControl.Table.SelectAll();
        }

        public void UnselectAll()
        {
            DataControl.Table.UnselectAll();
        }

        public void ExpandAllNodes()
        {
            foreach (var node in GetAllNodes())
            {
                node.IsExpanded = true;
            }
        }

        public void CollapseAllNodes()
        {
            foreach (var node in GetAllNodes())
            {
                node.IsExpanded = false;
            }
        }

        protected override object GetExportValue(int rowHandle, GridColumn column, int columnIndex)
        {
            var value = base.GetExportValue(rowHandle, column, columnIndex);
            var node = (TreeListNode)DataControl.Table.Items[rowHandle];
            return columnIndex == 0 ? new string(' ', node.ActualLevel * 2) + value : value;
        }
    }
}
