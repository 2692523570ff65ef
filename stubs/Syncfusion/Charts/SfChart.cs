// Stand-in for Syncfusion's SfChart (Syncfusion.UI.Xaml.Charts.SfChart and ChartSeriesCollection,
// SfChart.WPF): a plain chart. It lays out its legend, axes, series and annotations as its own
// children (so they take its DataContext), converts between axis values and plot pixels, shows a
// tooltip over the nearest point, and saves itself as an image.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Syncfusion.UI.Xaml.Charts
{
    public class ChartSeriesCollection : ObservableCollection<ChartSeriesBase>
    {
    }

    /// <summary>
    /// Unlike Syncfusion's SfChart, which is a templated Control, this stub is a bare
    /// FrameworkElement. It has no Header, Background or template, and it lays out its legend,
    /// axes, series and annotations itself in ArrangeOverride.
    /// </summary>
    public class SfChart : FrameworkElement
    {
        public static readonly DependencyProperty PrimaryAxisProperty = Register<SfChart>(nameof(PrimaryAxis), typeof(ChartAxis), null, resync: true);
        public static readonly DependencyProperty SecondaryAxisProperty = Register<SfChart>(nameof(SecondaryAxis), typeof(ChartAxis), null, resync: true);
        public static readonly DependencyProperty LegendProperty = Register<SfChart>(nameof(Legend), typeof(ChartLegend), null, resync: true);
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(nameof(Series), typeof(ChartSeriesCollection), typeof(SfChart),
            new PropertyMetadata(null, OnSeriesChanged));

        private readonly VisualCollection _children;
        private readonly ToolTip _tooltip = new ToolTip { Placement = PlacementMode.Relative };
        private readonly DispatcherTimer _tooltipTimer = new DispatcherTimer();
        private List<ChartAxis> _axes = new List<ChartAxis>();
        private ChartAxis _defaultXAxis;
        private ChartAxis _defaultYAxis;
        private bool _suspended;

        public SfChart()
        {
            _children = new VisualCollection(this);
            Annotations.CollectionChanged += (s, e) => Sync();
            SetValue(SeriesProperty, new ChartSeriesCollection());
            _tooltip.PlacementTarget = this;
            _tooltipTimer.Tick += (s, e) => CloseTooltip();
        }

        /// <summary>Registers a chart-part property whose change redraws the chart (resync: re-collects its parts).</summary>
        internal static DependencyProperty Register<TOwner>(string name, Type type, object defaultValue, bool resync = false)
            => DependencyProperty.Register(name, type, typeof(TOwner), new PropertyMetadata(defaultValue, (d, e) =>
            {
                SfChart chart = d as SfChart ?? VisualTreeHelper.GetParent(d) as SfChart;
                if (resync)
                {
                    chart?.Sync();
                }
                else
                {
                    chart?.Refresh();
                }
            }));

        /// <summary>The horizontal axis of series that name none.</summary>
        public ChartAxis PrimaryAxis { get => (ChartAxis)GetValue(PrimaryAxisProperty); set => SetValue(PrimaryAxisProperty, value); }

        /// <summary>The vertical axis of series that name none.</summary>
        public ChartAxis SecondaryAxis { get => (ChartAxis)GetValue(SecondaryAxisProperty); set => SetValue(SecondaryAxisProperty, value); }

        public ChartLegend Legend { get => (ChartLegend)GetValue(LegendProperty); set => SetValue(LegendProperty, value); }

        public ChartSeriesCollection Series { get => (ChartSeriesCollection)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }

        public ObservableCollection<Annotation> Annotations { get; } = new ObservableCollection<Annotation>();

        /// <summary>The plot area, in the chart's own coordinates.</summary>
        public Rect SeriesClipRect { get; private set; }

        /// <summary>Stops redrawing on series changes until ResumeSeriesNotification.</summary>
        public void SuspendSeriesNotification() => _suspended = true;

        public void ResumeSeriesNotification()
        {
            _suspended = false;
            Sync();
        }

        /// <summary>The axis value at a point given relative to the plot area's top-left corner.</summary>
        public double PointToValue(ChartAxis axis, Point point)
            => axis.FromPixel(axis.IsVertical ? point.Y : point.X, SeriesClipRect);

        /// <summary>The pixel offset of an axis value from the plot area's left (or top) edge.</summary>
        public double ValueToPoint(ChartAxis axis, double value) => axis.ToPixel(value, SeriesClipRect);

        /// <summary>Writes the chart, on white, as one frame of the given image encoder.</summary>
        public void Save(Stream stream, BitmapEncoder encoder)
        {
            int width = Math.Max(1, (int)Math.Ceiling(ActualWidth));
            int height = Math.Max(1, (int)Math.Ceiling(ActualHeight));
            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                var area = new Rect(0, 0, width, height);
                dc.DrawRectangle(Brushes.White, null, area);
                dc.DrawRectangle(new VisualBrush(this) { Viewbox = area, ViewboxUnits = BrushMappingMode.Absolute }, null, area);
            }
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }

        internal ChartAxis XAxisOf(ChartSeriesBase series)
            => (series as CartesianSeries)?.XAxis ?? PrimaryAxis
               ?? (_defaultXAxis ??= series.XValuesAreDates ? new DateTimeAxis() : new NumericalAxis());

        internal ChartAxis YAxisOf(ChartSeriesBase series)
            => (series as CartesianSeries)?.YAxis ?? SecondaryAxis ?? (_defaultYAxis ??= new NumericalAxis());

        /// <summary>For a vertical axis: the plot x offset of value 0 on the first horizontal axis, when in range.</summary>
        internal double? OriginPixel(ChartAxis verticalAxis)
        {
            ChartAxis horizontal = _axes.FirstOrDefault(a => !a.IsVertical);
            if (horizontal == null || horizontal.ActualMinimum > 0 || horizontal.ActualMaximum < 0)
            {
                return null;
            }
            return horizontal.ToPixel(0, SeriesClipRect);
        }

        internal void Refresh()
        {
            if (!_suspended)
            {
                InvalidateMeasure();
                InvalidateArrange();
            }
        }

        /// <summary>Makes the legend, the axes in use, the series and the annotations this chart's children.</summary>
        internal void Sync()
        {
            if (_suspended)
            {
                return;
            }
            IList<ChartSeriesBase> series = (IList<ChartSeriesBase>)Series ?? Array.Empty<ChartSeriesBase>();
            var axes = new List<ChartAxis>();
            foreach (ChartAxis axis in new[] { PrimaryAxis }.Concat(series.Select(XAxisOf)))
            {
                if (axis != null && !axes.Contains(axis))
                {
                    axis.IsVertical = false;
                    axes.Add(axis);
                }
            }
            foreach (ChartAxis axis in new[] { SecondaryAxis }.Concat(series.Select(YAxisOf)))
            {
                if (axis != null && !axes.Contains(axis))
                {
                    axis.IsVertical = true;
                    axes.Add(axis);
                }
            }
            _axes = axes;

            var wanted = new List<UIElement>(axes);
            wanted.AddRange(series);
            wanted.AddRange(Annotations);
            if (Legend != null)
            {
                wanted.Add(Legend);
                Legend.ItemsSource = series.Where(s => s.VisibilityOnLegend == Visibility.Visible).Select(s => new LegendItem(s)).ToList();
            }
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                if (!wanted.Contains(_children[i]))
                {
                    _children.RemoveAt(i);
                }
            }
            foreach (UIElement element in wanted.Where(e => !_children.Contains(e)))
            {
                // A part moved here from another chart leaves that one first.
                (VisualTreeHelper.GetParent(element) as SfChart)?._children.Remove(element);
                _children.Add(element);
            }
            Refresh();
        }

        protected override int VisualChildrenCount => _children.Count;

        protected override Visual GetVisualChild(int index) => _children[index];

        protected override Size MeasureOverride(Size availableSize)
        {
            var size = new Size(double.IsInfinity(availableSize.Width) ? 400 : availableSize.Width,
                                double.IsInfinity(availableSize.Height) ? 300 : availableSize.Height);
            foreach (UIElement child in _children)
            {
                child.Measure(size);
            }
            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var area = new Rect(finalSize);
            ChartLegend legend = Legend;
            if (legend != null)
            {
                Size wanted = legend.DesiredSize;
                double w = Math.Min(wanted.Width, area.Width), h = Math.Min(wanted.Height, area.Height);
                switch (legend.DockPosition)
                {
                    case ChartDock.Left:
                        legend.Arrange(new Rect(0, 0, w, finalSize.Height));
                        area = new Rect(w, 0, finalSize.Width - w, finalSize.Height);
                        break;
                    case ChartDock.Right:
                        legend.Arrange(new Rect(finalSize.Width - w, 0, w, finalSize.Height));
                        area = new Rect(0, 0, finalSize.Width - w, finalSize.Height);
                        break;
                    case ChartDock.Bottom:
                        legend.Arrange(new Rect(0, finalSize.Height - h, finalSize.Width, h));
                        area = new Rect(0, 0, finalSize.Width, finalSize.Height - h);
                        break;
                    default:
                        legend.Arrange(new Rect(0, 0, finalSize.Width, h));
                        area = new Rect(0, h, finalSize.Width, finalSize.Height - h);
                        break;
                }
            }

            // Each axis takes a band beside the plot area, on its side.
            int left = 0, right = 0, top = 0, bottom = 0;
            foreach (ChartAxis axis in _axes)
            {
                axis.Slot = axis.IsVertical ? (axis.OpposedPosition ? right++ : left++) : (axis.OpposedPosition ? top++ : bottom++);
            }
            // Axis bands here have fixed breadths whatever their labels, while Syncfusion sizes
            // each axis from its measured labels. With no axis on a side, the left and bottom
            // still keep one band, the top keeps 10 pixels and the right keeps 15.
            double plotLeft = area.Left + Math.Max(left, 1) * ChartAxis.VerticalBreadth;
            double plotTop = area.Top + Math.Max(top * ChartAxis.HorizontalBreadth, 10);
            double plotRight = area.Right - Math.Max(right * ChartAxis.VerticalBreadth, 15);
            double plotBottom = area.Bottom - Math.Max(bottom, 1) * ChartAxis.HorizontalBreadth;
            SeriesClipRect = new Rect(plotLeft, plotTop, Math.Max(0, plotRight - plotLeft), Math.Max(0, plotBottom - plotTop));

            IList<ChartSeriesBase> series = (IList<ChartSeriesBase>)Series ?? Array.Empty<ChartSeriesBase>();
            foreach (ChartAxis axis in _axes)
            {
                IEnumerable<double> values = series
                    .Where(s => s.IsSeriesVisible && (axis.IsVertical ? YAxisOf(s) : XAxisOf(s)) == axis)
                    .SelectMany(s => s.Points.Select(p => axis.IsVertical ? p.Y : p.X))
                    .Where(v => !double.IsNaN(v) && !double.IsInfinity(v))
                    .DefaultIfEmpty(double.NaN);
                axis.UpdateRange(values.Min(), values.Max(), axis.IsVertical ? SeriesClipRect.Height : SeriesClipRect.Width);
            }

            foreach (UIElement child in _children)
            {
                if (child != legend)
                {
                    child.InvalidateVisual();
                    child.Arrange(new Rect(finalSize));
                }
            }
            return finalSize;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Lets clicks anywhere on the chart reach it.
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point mouse = e.GetPosition(this);
            Rect plot = SeriesClipRect;
            ChartSeriesBase nearestSeries = null;
            ChartDataPoint nearest = default;
            double best = 10; // pixels
            foreach (ChartSeriesBase s in Series ?? Enumerable.Empty<ChartSeriesBase>())
            {
                if (!s.IsSeriesVisible || !s.ShowTooltip)
                {
                    continue;
                }
                ChartAxis x = XAxisOf(s), y = YAxisOf(s);
                foreach (ChartDataPoint p in s.Points)
                {
                    double distance = (new Point(plot.Left + x.ToPixel(p.X, plot), plot.Top + y.ToPixel(p.Y, plot)) - mouse).Length;
                    if (distance < best)
                    {
                        best = distance;
                        nearest = p;
                        nearestSeries = s;
                    }
                }
            }
            if (nearestSeries == null)
            {
                CloseTooltip();
                return;
            }
            if (_tooltip.IsOpen && ReferenceEquals((_tooltip.Content as ChartPointInfo)?.Item, nearest.Item))
            {
                return;
            }
            _tooltip.Content = new ChartPointInfo(nearestSeries, nearest.Item, nearest.Y);
            _tooltip.ContentTemplate = nearestSeries.ActualTooltipTemplate;
            Point at = new Point(plot.Left + XAxisOf(nearestSeries).ToPixel(nearest.X, plot), plot.Top + YAxisOf(nearestSeries).ToPixel(nearest.Y, plot));
            _tooltip.IsOpen = true;
            _tooltip.UpdateLayout();
            HorizontalAlignment horizontal = ChartTooltip.GetHorizontalAlignment(nearestSeries);
            VerticalAlignment vertical = ChartTooltip.GetVerticalAlignment(nearestSeries);
            _tooltip.HorizontalOffset = horizontal == HorizontalAlignment.Center ? at.X - _tooltip.ActualWidth / 2
                : horizontal == HorizontalAlignment.Right ? at.X - _tooltip.ActualWidth - 5 : at.X + 5;
            _tooltip.VerticalOffset = vertical == VerticalAlignment.Top ? at.Y - _tooltip.ActualHeight - 5
                : vertical == VerticalAlignment.Center ? at.Y - _tooltip.ActualHeight / 2 : at.Y + 5;
            _tooltipTimer.Stop();
            _tooltipTimer.Interval = TimeSpan.FromMilliseconds(Math.Max(1, ChartTooltip.GetShowDuration(nearestSeries)));
            _tooltipTimer.Start();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            CloseTooltip();
        }

        private void CloseTooltip()
        {
            _tooltipTimer.Stop();
            _tooltip.IsOpen = false;
        }

        private static void OnSeriesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (SfChart)d;
            if (e.OldValue is INotifyCollectionChanged oldSeries)
            {
                oldSeries.CollectionChanged -= chart.OnSeriesCollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newSeries)
            {
                newSeries.CollectionChanged += chart.OnSeriesCollectionChanged;
            }
            chart.Sync();
        }

        private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Sync();
    }
}
