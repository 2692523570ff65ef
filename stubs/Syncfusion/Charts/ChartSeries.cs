// Stand-in for the series of Syncfusion's SfChart (Syncfusion.UI.Xaml.Charts: ChartSeriesBase,
// CartesianSeries, FastLineSeries, FastLineBitmapSeries, FastScatterBitmapSeries, ChartColorModel,
// ChartColorPalette, ChartLegendIcon, ChartTooltip). A series reads X/Y from its ItemsSource by the
// binding paths and draws itself as a line or as dots in the chart's plot area.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>
    /// This stub holds only Default and Custom, whereas Syncfusion's ChartColorPalette also names
    /// built-in palettes such as Metro.
    /// </summary>
    public enum ChartColorPalette
    {
        Default,
        Custom
    }

    public enum ChartLegendIcon
    {
        Rectangle,
        Circle
    }

    /// <summary>The brushes used when a series' Palette is Custom.</summary>
    public class ChartColorModel
    {
        public List<Brush> CustomBrushes { get; } = new List<Brush>();
    }

    /// <summary>A point under the mouse: the data context of a series' tooltip template.</summary>
    public class ChartPointInfo
    {
        internal ChartPointInfo(ChartSeriesBase series, object item, double y)
        {
            Series = series;
            Item = item;
            ValueY = y;
        }

        public ChartSeriesBase Series { get; }

        /// <summary>The ItemsSource item the point was read from.</summary>
        public object Item { get; }

        public double ValueY { get; }

        public override string ToString() => (string.IsNullOrEmpty(Series.Label) ? "" : Series.Label + ": ") + Math.Round(ValueY, 2);
    }

    internal readonly struct ChartDataPoint
    {
        public ChartDataPoint(double x, double y, object item)
        {
            X = x;
            Y = y;
            Item = item;
        }

        public double X { get; }
        public double Y { get; }
        public object Item { get; }
    }

    public static class ChartTooltip
    {
        public static readonly DependencyProperty ShowDurationProperty = DependencyProperty.RegisterAttached(
            "ShowDuration", typeof(int), typeof(ChartTooltip), new PropertyMetadata(1000));
        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.RegisterAttached(
            "HorizontalAlignment", typeof(HorizontalAlignment), typeof(ChartTooltip), new PropertyMetadata(HorizontalAlignment.Left));
        public static readonly DependencyProperty VerticalAlignmentProperty = DependencyProperty.RegisterAttached(
            "VerticalAlignment", typeof(VerticalAlignment), typeof(ChartTooltip), new PropertyMetadata(VerticalAlignment.Bottom));

        /// <summary>Milliseconds a series' tooltip stays open.</summary>
        public static void SetShowDuration(DependencyObject obj, int value) => obj.SetValue(ShowDurationProperty, value);
        public static int GetShowDuration(DependencyObject obj) => (int)obj.GetValue(ShowDurationProperty);

        /// <summary>Where the tooltip sits horizontally against the point.</summary>
        public static void SetHorizontalAlignment(DependencyObject obj, HorizontalAlignment value) => obj.SetValue(HorizontalAlignmentProperty, value);
        public static HorizontalAlignment GetHorizontalAlignment(DependencyObject obj) => (HorizontalAlignment)obj.GetValue(HorizontalAlignmentProperty);

        /// <summary>Where the tooltip sits vertically against the point.</summary>
        public static void SetVerticalAlignment(DependencyObject obj, VerticalAlignment value) => obj.SetValue(VerticalAlignmentProperty, value);
        public static VerticalAlignment GetVerticalAlignment(DependencyObject obj) => (VerticalAlignment)obj.GetValue(VerticalAlignmentProperty);
    }

    public abstract class ChartSeriesBase : FrameworkElement
    {
        private static readonly Brush[] DefaultBrushes =
        {
            Brushes.SteelBlue, Brushes.OrangeRed, Brushes.SeaGreen, Brushes.Goldenrod,
            Brushes.MediumPurple, Brushes.Sienna, Brushes.DeepPink, Brushes.Teal
        };

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(ChartSeriesBase),
            new PropertyMetadata(null, OnDataChanged));
        public static readonly DependencyProperty XBindingPathProperty = DependencyProperty.Register(nameof(XBindingPath), typeof(string), typeof(ChartSeriesBase),
            new PropertyMetadata(null, OnDataChanged));
        public static readonly DependencyProperty YBindingPathProperty = DependencyProperty.Register(nameof(YBindingPath), typeof(string), typeof(ChartSeriesBase),
            new PropertyMetadata(null, OnDataChanged));
        public static readonly DependencyProperty InteriorProperty = SfChart.Register<ChartSeriesBase>(nameof(Interior), typeof(Brush), null);
        public static readonly DependencyProperty PaletteProperty = SfChart.Register<ChartSeriesBase>(nameof(Palette), typeof(ChartColorPalette), ChartColorPalette.Default);
        public static readonly DependencyProperty LabelProperty = SfChart.Register<ChartSeriesBase>(nameof(Label), typeof(string), null, resync: true);
        public static readonly DependencyProperty LegendIconProperty = SfChart.Register<ChartSeriesBase>(nameof(LegendIcon), typeof(ChartLegendIcon), ChartLegendIcon.Rectangle, resync: true);
        public static readonly DependencyProperty VisibilityOnLegendProperty = SfChart.Register<ChartSeriesBase>(nameof(VisibilityOnLegend), typeof(Visibility), Visibility.Visible, resync: true);
        public static readonly DependencyProperty IsSeriesVisibleProperty = SfChart.Register<ChartSeriesBase>(nameof(IsSeriesVisible), typeof(bool), true);
        public static readonly DependencyProperty ShowTooltipProperty = SfChart.Register<ChartSeriesBase>(nameof(ShowTooltip), typeof(bool), false);
        public static readonly DependencyProperty TooltipTemplateProperty = SfChart.Register<ChartSeriesBase>(nameof(TooltipTemplate), typeof(DataTemplate), null);
        public static readonly DependencyProperty ShowEmptyPointsProperty = SfChart.Register<ChartSeriesBase>(nameof(ShowEmptyPoints), typeof(bool), false);

        internal readonly List<ChartDataPoint> Points = new List<ChartDataPoint>();
        internal bool XValuesAreDates;
        private INotifyCollectionChanged _observed;

        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }
        public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }
        public Brush Interior { get => (Brush)GetValue(InteriorProperty); set => SetValue(InteriorProperty, value); }
        public ChartColorPalette Palette { get => (ChartColorPalette)GetValue(PaletteProperty); set => SetValue(PaletteProperty, value); }
        public ChartColorModel ColorModel { get; } = new ChartColorModel();
        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public ChartLegendIcon LegendIcon { get => (ChartLegendIcon)GetValue(LegendIconProperty); set => SetValue(LegendIconProperty, value); }
        public Visibility VisibilityOnLegend { get => (Visibility)GetValue(VisibilityOnLegendProperty); set => SetValue(VisibilityOnLegendProperty, value); }
        public bool IsSeriesVisible { get => (bool)GetValue(IsSeriesVisibleProperty); set => SetValue(IsSeriesVisibleProperty, value); }
        public bool ShowTooltip { get => (bool)GetValue(ShowTooltipProperty); set => SetValue(ShowTooltipProperty, value); }
        public DataTemplate TooltipTemplate { get => (DataTemplate)GetValue(TooltipTemplateProperty); set => SetValue(TooltipTemplateProperty, value); }

        /// <summary>True: a point without a Y value breaks the line; false: such points are skipped.</summary>
        public bool ShowEmptyPoints { get => (bool)GetValue(ShowEmptyPointsProperty); set => SetValue(ShowEmptyPointsProperty, value); }

        /// <summary>The template a tooltip over one of this series' points is shown with.</summary>
        internal virtual DataTemplate ActualTooltipTemplate => TooltipTemplate;

        /// <summary>
        /// Unlike Syncfusion, the fallback colour here comes from this stub's own fixed eight-brush
        /// list, picked by the series' position in its chart's Series. For example, the ninth
        /// series wraps to index 8 % 8 = 0, which is SteelBlue, and a series outside any chart gets
        /// index 0. A Custom palette colours the whole series with its first brush only.
        /// </summary>
        internal Brush ActualBrush
        {
            get
            {
                if (Interior != null)
                {
                    return Interior;
                }
                if (Palette == ChartColorPalette.Custom && ColorModel.CustomBrushes.Count > 0)
                {
                    return ColorModel.CustomBrushes[0];
                }
                int index = (VisualTreeHelper.GetParent(this) as SfChart)?.Series?.IndexOf(this) ?? 0;
                return DefaultBrushes[Math.Max(0, index) % DefaultBrushes.Length];
            }
        }

        internal abstract void Draw(DrawingContext dc, SfChart chart, Rect plot);

        protected override void OnRender(DrawingContext dc)
        {
            if (IsSeriesVisible && VisualTreeHelper.GetParent(this) is SfChart chart && chart.SeriesClipRect.Width > 0 && chart.SeriesClipRect.Height > 0)
            {
                dc.PushClip(new RectangleGeometry(chart.SeriesClipRect));
                Draw(dc, chart, chart.SeriesClipRect);
                dc.Pop();
            }
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var series = (ChartSeriesBase)d;
            if (e.Property == ItemsSourceProperty)
            {
                if (series._observed != null)
                {
                    series._observed.CollectionChanged -= series.OnItemsChanged;
                }
                series._observed = e.NewValue as INotifyCollectionChanged;
                if (series._observed != null)
                {
                    series._observed.CollectionChanged += series.OnItemsChanged;
                }
            }
            series.ReadPoints();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ReadPoints();

        /// <summary>Reads the points once, so a deferred query is evaluated when it is assigned.</summary>
        private void ReadPoints()
        {
            Points.Clear();
            if (ItemsSource is IEnumerable items)
            {
                foreach (object item in items)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    object x = Read(item, XBindingPath);
                    XValuesAreDates |= x is DateTime;
                    Points.Add(new ChartDataPoint(ToDouble(x), ToDouble(Read(item, YBindingPath)), item));
                }
            }
            (VisualTreeHelper.GetParent(this) as SfChart)?.Refresh();
        }

        private static object Read(object item, string path)
            => string.IsNullOrEmpty(path) ? null : item.GetType().GetProperty(path)?.GetValue(item);

        private static double ToDouble(object value)
            => value is DateTime date ? date.ToOADate()
            : value is IConvertible && !(value is string) ? Convert.ToDouble(value)
            : double.NaN;
    }

    public abstract class CartesianSeries : ChartSeriesBase
    {
        public static readonly DependencyProperty XAxisProperty = SfChart.Register<CartesianSeries>(nameof(XAxis), typeof(ChartAxis), null, resync: true);
        public static readonly DependencyProperty YAxisProperty = SfChart.Register<CartesianSeries>(nameof(YAxis), typeof(ChartAxis), null, resync: true);
        public static readonly DependencyProperty ShowTrackballInfoProperty = SfChart.Register<CartesianSeries>(nameof(ShowTrackballInfo), typeof(bool), false);
        public static readonly DependencyProperty TrackBallLabelTemplateProperty = SfChart.Register<CartesianSeries>(nameof(TrackBallLabelTemplate), typeof(DataTemplate), null);

        /// <summary>The horizontal axis of this series; the chart's PrimaryAxis when null.</summary>
        public ChartAxis XAxis { get => (ChartAxis)GetValue(XAxisProperty); set => SetValue(XAxisProperty, value); }

        /// <summary>The vertical axis of this series; the chart's SecondaryAxis when null.</summary>
        public ChartAxis YAxis { get => (ChartAxis)GetValue(YAxisProperty); set => SetValue(YAxisProperty, value); }

        public bool ShowTrackballInfo { get => (bool)GetValue(ShowTrackballInfoProperty); set => SetValue(ShowTrackballInfoProperty, value); }
        public DataTemplate TrackBallLabelTemplate { get => (DataTemplate)GetValue(TrackBallLabelTemplateProperty); set => SetValue(TrackBallLabelTemplateProperty, value); }

        /// <summary>
        /// This stub has no trackball that follows the mouse. Instead, when ShowTrackballInfo is on
        /// and no TooltipTemplate is set, TrackBallLabelTemplate is used for the point tooltip,
        /// which still needs ShowTooltip.
        /// </summary>
        internal override DataTemplate ActualTooltipTemplate => TooltipTemplate ?? (ShowTrackballInfo ? TrackBallLabelTemplate : null);
    }

    public class FastLineSeries : CartesianSeries
    {
        public static readonly DependencyProperty StrokeThicknessProperty = SfChart.Register<FastLineSeries>(nameof(StrokeThickness), typeof(double), 1.0);
        public static readonly DependencyProperty StrokeDashArrayProperty = SfChart.Register<FastLineSeries>(nameof(StrokeDashArray), typeof(DoubleCollection), null);

        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public DoubleCollection StrokeDashArray { get => (DoubleCollection)GetValue(StrokeDashArrayProperty); set => SetValue(StrokeDashArrayProperty, value); }

        internal override void Draw(DrawingContext dc, SfChart chart, Rect plot)
        {
            ChartAxis xAxis = chart.XAxisOf(this), yAxis = chart.YAxisOf(this);
            var pen = new Pen(ActualBrush, StrokeThickness);
            if (StrokeDashArray != null)
            {
                pen.DashStyle = new DashStyle(StrokeDashArray, 0);
            }
            var geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                bool open = false;
                foreach (ChartDataPoint point in Points)
                {
                    if (double.IsNaN(point.X) || double.IsNaN(point.Y))
                    {
                        open &= !ShowEmptyPoints;
                        continue;
                    }
                    var at = new Point(plot.Left + xAxis.ToPixel(point.X, plot), plot.Top + yAxis.ToPixel(point.Y, plot));
                    if (open)
                    {
                        context.LineTo(at, true, false);
                    }
                    else
                    {
                        context.BeginFigure(at, false, false);
                        open = true;
                    }
                }
            }
            dc.DrawGeometry(null, pen, geometry);
        }
    }

    /// <summary>
    /// The body is empty, so this series draws exactly as FastLineSeries does, as vector geometry,
    /// whereas Syncfusion's FastLineBitmapSeries renders its line into a bitmap.
    /// </summary>
    public class FastLineBitmapSeries : FastLineSeries
    {
    }

    /// <summary>
    /// This stub draws each point as a vector ellipse of ScatterWidth by ScatterHeight, not into a
    /// bitmap as Syncfusion's FastScatterBitmapSeries does.
    /// </summary>
    public class FastScatterBitmapSeries : CartesianSeries
    {
        public static readonly DependencyProperty ScatterWidthProperty = SfChart.Register<FastScatterBitmapSeries>(nameof(ScatterWidth), typeof(double), 3.0);
        public static readonly DependencyProperty ScatterHeightProperty = SfChart.Register<FastScatterBitmapSeries>(nameof(ScatterHeight), typeof(double), 3.0);

        public double ScatterWidth { get => (double)GetValue(ScatterWidthProperty); set => SetValue(ScatterWidthProperty, value); }
        public double ScatterHeight { get => (double)GetValue(ScatterHeightProperty); set => SetValue(ScatterHeightProperty, value); }

        internal override void Draw(DrawingContext dc, SfChart chart, Rect plot)
        {
            ChartAxis xAxis = chart.XAxisOf(this), yAxis = chart.YAxisOf(this);
            Brush brush = ActualBrush;
            foreach (ChartDataPoint point in Points.Where(p => !double.IsNaN(p.X) && !double.IsNaN(p.Y)))
            {
                var at = new Point(plot.Left + xAxis.ToPixel(point.X, plot), plot.Top + yAxis.ToPixel(point.Y, plot));
                dc.DrawEllipse(brush, null, at, ScatterWidth / 2, ScatterHeight / 2);
            }
        }
    }
}
