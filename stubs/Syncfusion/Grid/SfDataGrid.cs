// Stand-in for Syncfusion's SfDataGrid (Syncfusion.UI.Xaml.Grid: SfDataGrid, StackedHeaderRow,
// StackedColumn, DataColumnBase, GridStackedHeaderCellControl; SfGrid.WPF): WPF's own DataGrid under
// rows of stacked headers. A stacked header spans the columns its ChildColumns names; its cells are
// made up by the grid's CellRenderers["StackedHeader"].
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Syncfusion.UI.Xaml.Grid.Cells;
using Syncfusion.Windows.Shared;

namespace Syncfusion.UI.Xaml.Grid
{
    [ContentProperty(nameof(Columns))]
    public class SfDataGrid : PanelHost
    {
        internal const string StackedHeaderRendererName = "StackedHeader";

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(SfDataGrid),
            new PropertyMetadata(null, (d, e) => ((SfDataGrid)d)._grid.ItemsSource = e.NewValue as System.Collections.IEnumerable));
        public static readonly DependencyProperty AutoGenerateColumnsProperty = DependencyProperty.Register(nameof(AutoGenerateColumns), typeof(bool), typeof(SfDataGrid),
            new PropertyMetadata(true, (d, e) => ((SfDataGrid)d)._grid.AutoGenerateColumns = (bool)e.NewValue));
        public static readonly DependencyProperty StackedHeaderRowsProperty = DependencyProperty.Register(nameof(StackedHeaderRows), typeof(FreezableCollection<StackedHeaderRow>), typeof(SfDataGrid),
            new PropertyMetadata(null, OnStackedHeaderRowsChanged));

        private readonly DockPanel _root = new DockPanel();
        private readonly StackPanel _stackedHeaders = new StackPanel();
        private readonly DataGrid _grid = new DataGrid
        {
            IsReadOnly = true,
            HeadersVisibility = DataGridHeadersVisibility.Column,
            CanUserReorderColumns = false,
        };

        public SfDataGrid()
        {
            DockPanel.SetDock(_stackedHeaders, Dock.Top);
            _root.Children.Add(_stackedHeaders);
            _root.Children.Add(_grid);
            Host(_root);
            _grid.AutoGeneratingColumn += OnAutoGeneratingColumn;
            _grid.Columns.CollectionChanged += (s, e) => BuildStackedHeaders();
            CellRenderers.Add(StackedHeaderRendererName, new GridStackedHeaderCellRenderer());
            SetValue(StackedHeaderRowsProperty, new FreezableCollection<StackedHeaderRow>());
        }

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        /// <summary>Makes one column per property (or DataTable column) of the items.</summary>
        public bool AutoGenerateColumns { get => (bool)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }

        /// <summary>
        /// Holds WPF DataGridColumn objects rather than Syncfusion's GridColumn types, so there is
        /// no MappingName property; SortMemberPath stands in for it when exporting, and a column
        /// without one gets a null mapping name and exports empty cells.
        /// </summary>
        public ObservableCollection<DataGridColumn> Columns => _grid.Columns;

        public FreezableCollection<StackedHeaderRow> StackedHeaderRows
        {
            get => (FreezableCollection<StackedHeaderRow>)GetValue(StackedHeaderRowsProperty);
            set => SetValue(StackedHeaderRowsProperty, value);
        }

        /// <summary>The rows as shown: ItemsSource with the grid's sorting.</summary>
        public ICollectionView View => _grid.Items;

        /// <summary>Renderers by cell kind; "StackedHeader" makes up the stacked header cells.</summary>
        public Dictionary<string, GridCellRendererBase> CellRenderers { get; } = new Dictionary<string, GridCellRendererBase>();

        /// <summary>The shown columns in display order, as (header text, mapping name).</summary>
        internal IReadOnlyList<(string Header, string MappingName)> ExportColumns
            => _grid.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex)
                .Select(c => (c.Header?.ToString() ?? c.SortMemberPath ?? "", c.SortMemberPath)).ToList();

        /// <summary>Per stacked header row: the runs of export columns that one stacked column spans.</summary>
        internal IEnumerable<List<(int First, int Count, StackedColumn Column)>> StackedSpans()
        {
            var names = ExportColumns.Select(c => c.MappingName).ToList();
            foreach (StackedHeaderRow row in StackedHeaderRows ?? new FreezableCollection<StackedHeaderRow>())
            {
                var spans = new List<(int, int, StackedColumn)>();
                for (int i = 0; i < names.Count;)
                {
                    StackedColumn owner = row.StackedColumns.FirstOrDefault(s => s.ChildColumnNames.Contains(names[i]));
                    int count = 1;
                    while (i + count < names.Count && row.StackedColumns.FirstOrDefault(s => s.ChildColumnNames.Contains(names[i + count])) == owner)
                    {
                        count++;
                    }
                    spans.Add((i, count, owner));
                    i += count;
                }
                yield return spans;
            }
        }

        internal static object CellValue(object item, string mappingName)
        {
            object value = item is DataRowView row
                ? (row.Row.Table.Columns.Contains(mappingName) ? row[mappingName] : null)
                : item?.GetType().GetProperty(mappingName ?? "")?.GetValue(item);
            return value is DBNull ? null : value;
        }

        private void BuildStackedHeaders()
        {
            _stackedHeaders.Children.Clear();
            CellRenderers.TryGetValue(StackedHeaderRendererName, out GridCellRendererBase found);
            var renderer = found as GridStackedHeaderCellRenderer ?? new GridStackedHeaderCellRenderer();
            var columns = _grid.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).ToList();
            foreach (List<(int First, int Count, StackedColumn Column)> spans in StackedSpans())
            {
                var row = new StackPanel { Orientation = Orientation.Horizontal };
                foreach ((int first, int count, StackedColumn stacked) in spans)
                {
                    var cell = new GridStackedHeaderCellControl();
                    var width = new MultiBinding { Converter = SumConverter.Instance };
                    foreach (DataGridColumn column in columns.Skip(first).Take(count))
                    {
                        width.Bindings.Add(new Binding(nameof(DataGridColumn.ActualWidth)) { Source = column });
                    }
                    cell.SetBinding(WidthProperty, width);
                    if (stacked != null)
                    {
                        renderer.OnInitializeEditElement(new DataColumnBase(first), cell, stacked);
                    }
                    row.Children.Add(cell);
                }
                _stackedHeaders.Children.Add(row);
            }
        }

        /// <summary>DataTable column names may hold characters a binding path cannot; these columns read the row by name.</summary>
        private static void OnAutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            if (e.PropertyDescriptor is PropertyDescriptor descriptor && descriptor.ComponentType == typeof(DataRowView))
            {
                string escaped = e.PropertyName.Replace("^", "^^").Replace(",", "^,").Replace("]", "^]");
                e.Column = new DataGridTextColumn
                {
                    Header = e.PropertyName,
                    SortMemberPath = e.PropertyName,
                    Binding = new Binding("[" + escaped + "]"),
                };
            }
        }

        private static void OnStackedHeaderRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (SfDataGrid)d;
            if (e.OldValue is FreezableCollection<StackedHeaderRow> oldRows)
            {
                oldRows.Changed -= grid.OnStackedHeaderRowsEdited;
            }
            if (e.NewValue is FreezableCollection<StackedHeaderRow> newRows)
            {
                newRows.Changed += grid.OnStackedHeaderRowsEdited;
            }
            grid.BuildStackedHeaders();
        }

        private void OnStackedHeaderRowsEdited(object sender, EventArgs e) => BuildStackedHeaders();

        private sealed class SumConverter : IMultiValueConverter
        {
            internal static readonly SumConverter Instance = new SumConverter();

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
                => values.OfType<double>().Where(v => !double.IsNaN(v)).Sum();

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
                => throw new NotSupportedException();
        }
    }

    public class StackedHeaderRow : Freezable
    {
        public static readonly DependencyProperty StackedColumnsProperty = DependencyProperty.Register(nameof(StackedColumns),
            typeof(FreezableCollection<StackedColumn>), typeof(StackedHeaderRow));

        public StackedHeaderRow()
        {
            SetValue(StackedColumnsProperty, new FreezableCollection<StackedColumn>());
        }

        public FreezableCollection<StackedColumn> StackedColumns
        {
            get => (FreezableCollection<StackedColumn>)GetValue(StackedColumnsProperty);
            set => SetValue(StackedColumnsProperty, value);
        }

        protected override Freezable CreateInstanceCore() => new StackedHeaderRow();
    }

    public class StackedColumn : Freezable
    {
        public static readonly DependencyProperty ChildColumnsProperty = DependencyProperty.Register(nameof(ChildColumns), typeof(string), typeof(StackedColumn));
        public static readonly DependencyProperty HeaderTextProperty = DependencyProperty.Register(nameof(HeaderText), typeof(string), typeof(StackedColumn));

        /// <summary>The mapping names of the columns it spans, comma separated.</summary>
        public string ChildColumns { get => (string)GetValue(ChildColumnsProperty); set => SetValue(ChildColumnsProperty, value); }

        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }

        internal IList<string> ChildColumnNames => (ChildColumns ?? "").Split(',').Select(n => n.Trim()).ToList();

        protected override Freezable CreateInstanceCore() => new StackedColumn();
    }

    /// <summary>The column a cell stands in.</summary>
    public class DataColumnBase
    {
        internal DataColumnBase(int columnIndex)
        {
            ColumnIndex = columnIndex;
        }

        /// <summary>Display index of the (first) column.</summary>
        public int ColumnIndex { get; }
    }

    /// <summary>One stacked header cell (look: Themes/Generic.xaml).</summary>
    public class GridStackedHeaderCellControl : ContentControl
    {
        static GridStackedHeaderCellControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridStackedHeaderCellControl), new FrameworkPropertyMetadata(typeof(GridStackedHeaderCellControl)));
        }
    }
}

namespace Syncfusion.UI.Xaml.Grid.Cells
{
    /// <summary>What SfDataGrid.CellRenderers holds.</summary>
    public abstract class GridCellRendererBase
    {
    }

    public class GridStackedHeaderCellRenderer : GridCellRendererBase
    {
        /// <summary>Fills a stacked header cell; dataContext is its StackedColumn.</summary>
        public virtual void OnInitializeEditElement(DataColumnBase dataColumn, GridStackedHeaderCellControl uiElement, object dataContext)
        {
            uiElement.Content = (dataContext as StackedColumn)?.HeaderText;
        }
    }
}
