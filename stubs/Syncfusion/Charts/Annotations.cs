// Stand-in for Syncfusion's line annotations (Syncfusion.UI.Xaml.Charts: HorizontalLineAnnotation,
// VerticalLineAnnotation, AnnotationDragDeltaEventArgs, SfChart.WPF): a line across the plot area at
// Y1 (horizontal) or X1 (vertical). With CanDrag the mouse moves it; DragDelta reports each new
// position first and can cancel it.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>An annotation's position: X values on the chart's PrimaryAxis, Y values on its SecondaryAxis.</summary>
    public class AnnotationValues
    {
        public object X1 { get; set; }
        public object X2 { get; set; }
        public object Y1 { get; set; }
        public object Y2 { get; set; }
    }

    /// <summary>
    /// Carries only NewValue and Cancel in this stub; Syncfusion's drag-delta arguments also carry
    /// OldValue.
    /// </summary>
    public class AnnotationDragDeltaEventArgs : EventArgs
    {
        internal AnnotationDragDeltaEventArgs(AnnotationValues newValue)
        {
            NewValue = newValue;
        }

        /// <summary>Where the drag would move the annotation; X values are DateTime on a DateTimeAxis.</summary>
        public AnnotationValues NewValue { get; }

        /// <summary>Set to keep the annotation where it is.</summary>
        public bool Cancel { get; set; }
    }

    public abstract class Annotation : FrameworkElement
    {
        public static readonly DependencyProperty X1Property = Register(nameof(X1));
        public static readonly DependencyProperty X2Property = Register(nameof(X2));
        public static readonly DependencyProperty Y1Property = Register(nameof(Y1));
        public static readonly DependencyProperty Y2Property = Register(nameof(Y2));
        public static readonly DependencyProperty CanDragProperty = SfChart.Register<Annotation>(nameof(CanDrag), typeof(bool), false);

        private static DependencyProperty Register(string name)
            => DependencyProperty.Register(name, typeof(object), typeof(Annotation), new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.AffectsRender));

        public object X1 { get => GetValue(X1Property); set => SetValue(X1Property, value); }
        public object X2 { get => GetValue(X2Property); set => SetValue(X2Property, value); }
        public object Y1 { get => GetValue(Y1Property); set => SetValue(Y1Property, value); }
        public object Y2 { get => GetValue(Y2Property); set => SetValue(Y2Property, value); }
        public bool CanDrag { get => (bool)GetValue(CanDragProperty); set => SetValue(CanDragProperty, value); }

        /// <summary>
        /// DragDelta is the only drag event in this stub; Syncfusion's annotations also raise
        /// DragStarted and DragCompleted.
        /// </summary>
        public event EventHandler<AnnotationDragDeltaEventArgs> DragDelta;

        /// <summary>True for a line at Y1 across the plot, false for one at X1.</summary>
        internal abstract bool IsHorizontal { get; }

        private SfChart Chart => VisualTreeHelper.GetParent(this) as SfChart;

        private ChartAxis Axis => IsHorizontal ? Chart?.SecondaryAxis : Chart?.PrimaryAxis;

        private static double ToDouble(object value)
            => value is DateTime date ? date.ToOADate() : value is IConvertible && !(value is string) ? Convert.ToDouble(value) : double.NaN;

        protected override void OnRender(DrawingContext dc)
        {
            SfChart chart = Chart;
            ChartAxis axis = Axis;
            double value = ToDouble(IsHorizontal ? Y1 : X1);
            if (chart == null || axis == null || double.IsNaN(value))
            {
                return;
            }
            Rect plot = chart.SeriesClipRect;
            double offset = axis.ToPixel(value, plot);
            if (offset < 0 || offset > (IsHorizontal ? plot.Height : plot.Width))
            {
                return;
            }
            // The line is always black and one pixel wide in this stub, while Syncfusion's line
            // annotations take their look from Stroke and StrokeThickness.
            var pen = new Pen(Brushes.Black, 1);
            if (IsHorizontal)
            {
                double y = plot.Top + offset;
                dc.DrawRectangle(Brushes.Transparent, null, new Rect(plot.Left, y - 4, plot.Width, 8));
                dc.DrawLine(pen, new Point(plot.Left, y), new Point(plot.Right, y));
            }
            else
            {
                double x = plot.Left + offset;
                dc.DrawRectangle(Brushes.Transparent, null, new Rect(x - 4, plot.Top, 8, plot.Height));
                dc.DrawLine(pen, new Point(x, plot.Top), new Point(x, plot.Bottom));
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            Cursor = CanDrag ? (IsHorizontal ? Cursors.SizeNS : Cursors.SizeWE) : null;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (CanDrag && CaptureMouse())
            {
                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsMouseCaptured)
            {
                ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SfChart chart = Chart;
            ChartAxis axis = Axis;
            if (!IsMouseCaptured || chart == null || axis == null)
            {
                return;
            }
            Rect plot = chart.SeriesClipRect;
            Point mouse = e.GetPosition(chart);
            double value = chart.PointToValue(axis, new Point(mouse.X - plot.Left, mouse.Y - plot.Top));
            object position = !IsHorizontal && axis is DateTimeAxis ? DateTime.FromOADate(value) : (object)value;
            var moved = IsHorizontal
                ? new AnnotationValues { X1 = X1, X2 = X2, Y1 = position, Y2 = position }
                : new AnnotationValues { X1 = position, X2 = position, Y1 = Y1, Y2 = Y2 };
            var args = new AnnotationDragDeltaEventArgs(moved);
            DragDelta?.Invoke(this, args);
            if (!args.Cancel)
            {
                SetCurrentValue(IsHorizontal ? Y1Property : X1Property, position);
                SetCurrentValue(IsHorizontal ? Y2Property : X2Property, position);
            }
        }
    }

    public class HorizontalLineAnnotation : Annotation
    {
        internal override bool IsHorizontal => true;
    }

    public class VerticalLineAnnotation : Annotation
    {
        internal override bool IsHorizontal => false;
    }
}
