// Stand-in for the axes of Syncfusion's SfChart (Syncfusion.UI.Xaml.Charts: ChartAxis, NumericalAxis,
// DateTimeAxis, DateTimeIntervalType). An axis takes its range from Minimum/Maximum or from the points
// of the series plotted on it, and draws its line, ticks, labels, header and grid lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>
    /// Only four interval types exist in this stub; Syncfusion's DateTimeIntervalType also has
    /// Milliseconds, Minutes, Months and Years.
    /// </summary>
    public enum DateTimeIntervalType
    {
        Auto,
        Seconds,
        Hours,
        Days
    }

    public abstract class ChartAxis : FrameworkElement
    {
        /// <summary>
        /// Each axis slot takes a fixed 60 (vertical) or 42 (horizontal) pixels in this stub,
        /// however long its labels are; Syncfusion sizes an axis to its labels and header.
        /// </summary>
        internal const double VerticalBreadth = 60;
        internal const double HorizontalBreadth = 42;

        public static readonly DependencyProperty HeaderProperty = SfChart.Register<ChartAxis>(nameof(Header), typeof(object), null);
        public static readonly DependencyProperty ShowGridLinesProperty = SfChart.Register<ChartAxis>(nameof(ShowGridLines), typeof(bool), true);
        public static readonly DependencyProperty OpposedPositionProperty = SfChart.Register<ChartAxis>(nameof(OpposedPosition), typeof(bool), false);
        public static readonly DependencyProperty ShowAxisNextToOriginProperty = SfChart.Register<ChartAxis>(nameof(ShowAxisNextToOrigin), typeof(bool), false);

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public bool ShowGridLines { get => (bool)GetValue(ShowGridLinesProperty); set => SetValue(ShowGridLinesProperty, value); }
        public bool OpposedPosition { get => (bool)GetValue(OpposedPositionProperty); set => SetValue(OpposedPositionProperty, value); }

        /// <summary>Draws a vertical axis where the horizontal axis has the value 0, when that is in range.</summary>
        public bool ShowAxisNextToOrigin { get => (bool)GetValue(ShowAxisNextToOriginProperty); set => SetValue(ShowAxisNextToOriginProperty, value); }

        // Placement and range, set by the chart on each layout.
        internal bool IsVertical;
        internal int Slot;
        internal double ActualMinimum;
        internal double ActualMaximum = 1;
        internal double ActualInterval = 1;

        /// <summary>Sets ActualMinimum/Maximum/Interval from the data range and the axis length in pixels.</summary>
        internal abstract void UpdateRange(double dataMin, double dataMax, double length);

        internal abstract string FormatLabel(double value);

        /// <summary>Pixel offset of a value from the plot area's left (horizontal) or top (vertical) edge.</summary>
        internal double ToPixel(double value, Rect plot)
        {
            double share = (value - ActualMinimum) / (ActualMaximum - ActualMinimum);
            return IsVertical ? (1 - share) * plot.Height : share * plot.Width;
        }

        internal double FromPixel(double pixel, Rect plot)
        {
            double share = IsVertical ? 1 - pixel / plot.Height : pixel / plot.Width;
            return ActualMinimum + share * (ActualMaximum - ActualMinimum);
        }

        internal IEnumerable<double> Ticks()
        {
            double start = Math.Ceiling(ActualMinimum / ActualInterval - 1e-9) * ActualInterval;
            for (int i = 0; i <= 1000; i++)
            {
                double value = start + i * ActualInterval;
                if (value > ActualMaximum + ActualInterval * 1e-9)
                {
                    yield break;
                }
                yield return value;
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            if (!(VisualTreeHelper.GetParent(this) is SfChart chart) || chart.SeriesClipRect.Width <= 0 || chart.SeriesClipRect.Height <= 0)
            {
                return;
            }
            Rect plot = chart.SeriesClipRect;
            // Pens, colours and the size-11 system font are fixed in this stub; Syncfusion styles
            // axis lines, grid lines and ticks through properties such as AxisLineStyle and
            // MajorGridLineStyle.
            var line = new Pen(Brushes.Gray, 1);
            var grid = new Pen(Brushes.Gainsboro, 1);
            double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            string header = Header?.ToString();

            if (IsVertical)
            {
                double x = OpposedPosition ? plot.Right + Slot * VerticalBreadth : plot.Left - Slot * VerticalBreadth;
                if (ShowAxisNextToOrigin && chart.OriginPixel(this) is double origin)
                {
                    x = plot.Left + origin;
                }
                double side = OpposedPosition ? 1 : -1;
                dc.DrawLine(line, new Point(x, plot.Top), new Point(x, plot.Bottom));
                foreach (double value in Ticks())
                {
                    double y = plot.Top + ToPixel(value, plot);
                    if (ShowGridLines)
                    {
                        dc.DrawLine(grid, new Point(plot.Left, y), new Point(plot.Right, y));
                    }
                    dc.DrawLine(line, new Point(x, y), new Point(x + side * 4, y));
                    FormattedText label = Text(FormatLabel(value), pixelsPerDip);
                    dc.DrawText(label, new Point(OpposedPosition ? x + 6 : x - 6 - label.Width, y - label.Height / 2));
                }
                if (!string.IsNullOrEmpty(header))
                {
                    FormattedText text = Text(header, pixelsPerDip);
                    var centre = new Point(x + side * (VerticalBreadth - 10), plot.Top + plot.Height / 2);
                    dc.PushTransform(new RotateTransform(-90, centre.X, centre.Y));
                    dc.DrawText(text, new Point(centre.X - text.Width / 2, centre.Y - text.Height / 2));
                    dc.Pop();
                }
            }
            else
            {
                double y = OpposedPosition ? plot.Top - Slot * HorizontalBreadth : plot.Bottom + Slot * HorizontalBreadth;
                double side = OpposedPosition ? -1 : 1;
                dc.DrawLine(line, new Point(plot.Left, y), new Point(plot.Right, y));
                foreach (double value in Ticks())
                {
                    double x = plot.Left + ToPixel(value, plot);
                    if (ShowGridLines)
                    {
                        dc.DrawLine(grid, new Point(x, plot.Top), new Point(x, plot.Bottom));
                    }
                    dc.DrawLine(line, new Point(x, y), new Point(x, y + side * 4));
                    FormattedText label = Text(FormatLabel(value), pixelsPerDip);
                    dc.DrawText(label, new Point(x - label.Width / 2, OpposedPosition ? y - 6 - label.Height : y + 6));
                }
                if (!string.IsNullOrEmpty(header))
                {
                    FormattedText text = Text(header, pixelsPerDip);
                    dc.DrawText(text, new Point(plot.Left + (plot.Width - text.Width) / 2,
                        OpposedPosition ? y - HorizontalBreadth + 2 : y + HorizontalBreadth - text.Height - 2));
                }
            }
        }

        private static FormattedText Text(string text, double pixelsPerDip)
            => new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                11, Brushes.Black, pixelsPerDip);

        /// <summary>A round step (1, 2 or 5 times a power of ten) near the given one.</summary>
        internal static double NiceStep(double rough)
        {
            if (rough <= 0 || double.IsNaN(rough) || double.IsInfinity(rough))
            {
                return 1;
            }
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double fraction = rough / power;
            return (fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10) * power;
        }
    }

    /// <summary>
    /// Only these range settings exist in this stub; Syncfusion's NumericalAxis also has
    /// RangePadding and StartRangeFromZero.
    /// </summary>
    public class NumericalAxis : ChartAxis
    {
        public static readonly DependencyProperty MinimumProperty = SfChart.Register<NumericalAxis>(nameof(Minimum), typeof(double?), null);
        public static readonly DependencyProperty MaximumProperty = SfChart.Register<NumericalAxis>(nameof(Maximum), typeof(double?), null);
        public static readonly DependencyProperty IntervalProperty = SfChart.Register<NumericalAxis>(nameof(Interval), typeof(double?), null);
        public static readonly DependencyProperty DesiredIntervalsCountProperty = SfChart.Register<NumericalAxis>(nameof(DesiredIntervalsCount), typeof(int?), null);

        public double? Minimum { get => (double?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double? Maximum { get => (double?)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double? Interval { get => (double?)GetValue(IntervalProperty); set => SetValue(IntervalProperty, value); }
        public int? DesiredIntervalsCount { get => (int?)GetValue(DesiredIntervalsCountProperty); set => SetValue(DesiredIntervalsCountProperty, value); }

        internal override void UpdateRange(double dataMin, double dataMax, double length)
        {
            if (double.IsNaN(dataMin))
            {
                dataMin = 0;
                dataMax = 10;
            }
            double min = Minimum ?? dataMin;
            double max = Maximum ?? dataMax;
            if (max <= min)
            {
                min -= 1;
                max = min + 2;
            }
            int count = DesiredIntervalsCount ?? Math.Max(2, (int)(length / (IsVertical ? 50 : 90)));
            double step = Interval > 0 ? Interval.Value : NiceStep((max - min) / Math.Max(1, count));
            ActualMinimum = Minimum ?? Math.Floor(min / step) * step;
            ActualMaximum = Maximum ?? Math.Ceiling(max / step) * step;
            if (ActualMaximum <= ActualMinimum)
            {
                ActualMaximum = ActualMinimum + step;
            }
            ActualInterval = step;
        }

        internal override string FormatLabel(double value) => Math.Round(value, 6).ToString("0.##", CultureInfo.CurrentCulture);
    }

    public class DateTimeAxis : ChartAxis
    {
        public static readonly DependencyProperty MinimumProperty = SfChart.Register<DateTimeAxis>(nameof(Minimum), typeof(DateTime?), null);
        public static readonly DependencyProperty MaximumProperty = SfChart.Register<DateTimeAxis>(nameof(Maximum), typeof(DateTime?), null);
        public static readonly DependencyProperty IntervalProperty = SfChart.Register<DateTimeAxis>(nameof(Interval), typeof(double), 0.0);
        public static readonly DependencyProperty IntervalTypeProperty = SfChart.Register<DateTimeAxis>(nameof(IntervalType), typeof(DateTimeIntervalType), DateTimeIntervalType.Auto);
        public static readonly DependencyProperty LabelFormatProperty = SfChart.Register<DateTimeAxis>(nameof(LabelFormat), typeof(string), null);

        private static readonly double[] AutoSteps =
        {
            1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200,
            86400, 172800, 604800, 2592000, 7776000, 31536000
        };

        public DateTime? Minimum { get => (DateTime?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public DateTime? Maximum { get => (DateTime?)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        /// <summary>Tick spacing in IntervalType units; 0 or Auto picks one from the range.</summary>
        public double Interval { get => (double)GetValue(IntervalProperty); set => SetValue(IntervalProperty, value); }
        public DateTimeIntervalType IntervalType { get => (DateTimeIntervalType)GetValue(IntervalTypeProperty); set => SetValue(IntervalTypeProperty, value); }

        /// <summary>DateTime format of the tick labels.</summary>
        public string LabelFormat { get => (string)GetValue(LabelFormatProperty); set => SetValue(LabelFormatProperty, value); }

        internal override void UpdateRange(double dataMin, double dataMax, double length)
        {
            if (double.IsNaN(dataMin))
            {
                dataMin = DateTime.Today.ToOADate();
                dataMax = dataMin + 1;
            }
            ActualMinimum = Minimum?.ToOADate() ?? dataMin;
            ActualMaximum = Maximum?.ToOADate() ?? dataMax;
            if (ActualMaximum <= ActualMinimum)
            {
                ActualMaximum = ActualMinimum + 1.0 / 24;
            }
            double unitSeconds = IntervalType == DateTimeIntervalType.Seconds ? 1
                : IntervalType == DateTimeIntervalType.Hours ? 3600
                : IntervalType == DateTimeIntervalType.Days ? 86400 : 0;
            double stepSeconds = unitSeconds * Interval;
            if (stepSeconds <= 0)
            {
                double rangeSeconds = (ActualMaximum - ActualMinimum) * 86400;
                int count = Math.Max(2, (int)(length / (IsVertical ? 50 : 110)));
                stepSeconds = Array.Find(AutoSteps, s => rangeSeconds / s <= count);
                if (stepSeconds == 0)
                {
                    stepSeconds = NiceStep(rangeSeconds / count);
                }
            }
            ActualInterval = stepSeconds / 86400;
        }

        internal override string FormatLabel(double value)
        {
            string format = LabelFormat;
            if (string.IsNullOrEmpty(format))
            {
                double stepSeconds = ActualInterval * 86400;
                format = stepSeconds < 60 ? "HH:mm:ss" : stepSeconds < 86400 ? "HH:mm" : "d";
            }
            return DateTime.FromOADate(value).ToString(format, CultureInfo.CurrentCulture);
        }
    }
}
