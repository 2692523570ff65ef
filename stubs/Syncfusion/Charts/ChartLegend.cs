// Stand-in for Syncfusion's ChartLegend (Syncfusion.UI.Xaml.Charts, SfChart.WPF): lists the chart's
// series that are visible on the legend, docked on one side of the chart. Each entry's data context
// is a LegendItem (Label, Interior, icon shape).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Charts
{
    public enum ChartDock
    {
        Left,
        Top,
        Right,
        Bottom
    }

    public class ChartLegend : ItemsControl
    {
        public static readonly DependencyProperty DockPositionProperty = SfChart.Register<ChartLegend>(nameof(DockPosition), typeof(ChartDock), ChartDock.Top);

        public ChartLegend()
        {
            // Icon and label; XAML may set its own ItemTemplate.
            var icon = new FrameworkElementFactory(typeof(Border));
            icon.SetValue(WidthProperty, 10.0);
            icon.SetValue(HeightProperty, 10.0);
            icon.SetValue(MarginProperty, new Thickness(0, 0, 4, 0));
            icon.SetBinding(Border.BackgroundProperty, new Binding(nameof(LegendItem.Interior)));
            icon.SetBinding(Border.CornerRadiusProperty, new Binding(nameof(LegendItem.IconCornerRadius)));
            var label = new FrameworkElementFactory(typeof(TextBlock));
            label.SetBinding(TextBlock.TextProperty, new Binding(nameof(LegendItem.Label)));
            var entry = new FrameworkElementFactory(typeof(StackPanel));
            entry.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            entry.SetValue(MarginProperty, new Thickness(4, 2, 4, 2));
            entry.AppendChild(icon);
            entry.AppendChild(label);
            ItemTemplate = new DataTemplate { VisualTree = entry };
        }

        public ChartDock DockPosition { get => (ChartDock)GetValue(DockPositionProperty); set => SetValue(DockPositionProperty, value); }
    }

    public class LegendItem
    {
        internal LegendItem(ChartSeriesBase series)
        {
            Series = series;
        }

        public ChartSeriesBase Series { get; }

        public string Label => Series.Label;

        public Brush Interior => Series.ActualBrush;

        /// <summary>
        /// This stub has only Rectangle and Circle icons and draws Circle as a 10-pixel square with
        /// 5-pixel corners; Syncfusion's ChartLegendIcon has many more shapes.
        /// </summary>
        public CornerRadius IconCornerRadius => new CornerRadius(Series.LegendIcon == ChartLegendIcon.Circle ? 5 : 0);

        public override string ToString() => Label;
    }
}
