using Syncfusion.Pdf;
using Syncfusion.UI.Xaml.Charts;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VELNOLOR.ViewModels;
using Renritia.Common;
using static Renritia.Common.Enumerations;
using static VELNOLOR.Models.Filters.SensorsFilter;

using System.Threading;

namespace VELNOLOR.Views.Controls
{
    public partial class GraphViewControl : UserControl
    {
        readonly SynchronizationContext mSyncContext;

        /// <summary>
        /// Null whenever the DataContext is not a GraphReportViewModel, which is why the click and
        /// scroll handlers use null-conditional calls.
        /// </summary>
        GraphReportViewModel viewModel;

        public GraphViewControl()
        {
            InitializeComponent();

            // The DataContext is normally assigned after construction, so the wiring to the view
            // model happens in this handler rather than here.
            DataContextChanged += GraphViewControl_DataContextChanged;

            // Captures the context of the thread creating the control; Current is null on a thread
            // that has none installed.
            this.mSyncContext = SynchronizationContext.Current;
        }

        private void GraphViewControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as cast yields null for any other DataContext type, including one inherited from
            // a parent element.
            viewModel = DataContext as GraphReportViewModel;
            if (viewModel != null)
            {
                if (viewModel.IsSyncView)
                {
                    // The legend heights are only set for the sync view; otherwise they keep their
                    // XAML values.
                    TempGraphChartLegend.Height = 200;
                    AllGraphChartLegend.Height = 200;

                    // Removing before adding keeps exactly one subscription when DataContext
                    // changes repeatedly; without it, each change would add another handler and
                    // one click would invoke SyncTextViewReport several times.
                    this.sfAllChart.MouseDown -= AllChart_MouseDownHandler;
                    this.sfAllChart.MouseDown += AllChart_MouseDownHandler;

                    this.sfTemperatureChart.MouseDown -= TemperatureChart_MouseDownHandler;
                    this.sfTemperatureChart.MouseDown += TemperatureChart_MouseDownHandler;

                    this.sfVoltageChart.MouseDown -= VoltageChart_MouseDown;
                    this.sfVoltageChart.MouseDown += VoltageChart_MouseDown;

                    this.sfPressureChart.MouseDown -= PressureChart_MouseDown;
                    this.sfPressureChart.MouseDown += PressureChart_MouseDown;

                }
                // These delegates let the view model call into the view without a reference to it;
                // they are reassigned on every matching DataContext change, and only the
                // temperature chart's suspend and resume methods are handed over.
                viewModel.SuspendChartSeriesNotification = sfTemperatureChart.SuspendSeriesNotification;
                viewModel.ResumeChartSeriesNotification = sfTemperatureChart.ResumeSeriesNotification;
                viewModel.ExportGraphReport = ExportGraphReport;
            }
        }
        /// <summary>
        /// Day-first unless the date unit is exactly MM_DD_YYYY; hh is a 12-hour clock with no
        /// AM/PM marker, so 2 PM and 2 AM both print as 02.
        /// </summary>
        string GetDateTimeFormat
        {
            get
            {
                if (Members.DateUnit != Date.MM_DD_YYYY)
                {
                    return "dd/MM/yyyy hh:mm";
                }
                else
                {
                    return "MM/dd/yyyy hh:mm";
                }
            }
        }

        void PressureChart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var clickPosition = e.GetPosition(sfPressureChart);
            // PointToValue works in series-area coordinates, so the plot origin and the chart
            // margin are subtracted, e.g. a click at X 150 with clip left 40 and margin left 10
            // gives X 100.
            var point = new Point
            {
                X = clickPosition.X - (this.sfPressureChart.SeriesClipRect.Left + this.sfPressureChart.Margin.Left),
                Y = clickPosition.Y - (this.sfPressureChart.SeriesClipRect.Top + this.sfPressureChart.Margin.Top)
            };
            // The primary axis value is an OLE Automation date whose fractional part is the time
            // of day (.5 is noon); a value outside the OA range makes FromOADate throw
            // ArgumentException.
            var timeStamp = DateTime.FromOADate(sfPressureChart.PointToValue(sfPressureChart.PrimaryAxis, point));

            // Only the time is forwarded; if the view model or its delegate is null, the click
            // does nothing.
            this.viewModel?.SyncTextViewReport?.Invoke(timeStamp);
        }

        void VoltageChart_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var clickPosition = e.GetPosition(sfVoltageChart);
            var point = new Point
            {
                X = clickPosition.X - (this.sfVoltageChart.SeriesClipRect.Left + this.sfVoltageChart.Margin.Left),
                Y = clickPosition.Y - (this.sfVoltageChart.SeriesClipRect.Top + this.sfVoltageChart.Margin.Top)
            };
            // Same click-to-time conversion as the pressure chart, using the voltage chart's own
            // clip rect and margin.
            var timeStamp = DateTime.FromOADate(sfVoltageChart.PointToValue(sfVoltageChart.PrimaryAxis, point));
            var secondAxis = sfVoltageChart.PointToValue(sfVoltageChart.SecondaryAxis, point);
            this.viewModel?.SyncTextViewReport?.Invoke(timeStamp);
        }

        void GraphTypeTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        void TemperatureChart_MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            var clickPosition = e.GetPosition(sfTemperatureChart);
            var point = new Point
            {
                X = clickPosition.X - (this.sfTemperatureChart.SeriesClipRect.Left + this.sfTemperatureChart.Margin.Left),
                Y = clickPosition.Y - (this.sfTemperatureChart.SeriesClipRect.Top + this.sfTemperatureChart.Margin.Top)
            };
            // Same conversion as the other charts, against the temperature chart's geometry.
            var timeStamp = DateTime.FromOADate(sfTemperatureChart.PointToValue(sfTemperatureChart.PrimaryAxis, point));
            var secondAxis = sfTemperatureChart.PointToValue(sfTemperatureChart.SecondaryAxis, point);
            this.viewModel?.SyncTextViewReport?.Invoke(timeStamp);
        }

        void AllChart_MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            var clickPosition = e.GetPosition(sfAllChart);
            var point = new Point
            {
                X = clickPosition.X - (this.sfAllChart.SeriesClipRect.Left + this.sfAllChart.Margin.Left),
                Y = clickPosition.Y - (this.sfAllChart.SeriesClipRect.Top + this.sfAllChart.Margin.Top)
            };
            // Same conversion for the combined chart.
            var timeStamp = DateTime.FromOADate(sfAllChart.PointToValue(sfAllChart.PrimaryAxis, point));
            var secondAxis = sfAllChart.PointToValue(sfAllChart.SecondaryAxis, point);
            this.viewModel?.SyncTextViewReport?.Invoke(timeStamp);
        }

        /// <summary>
        /// Requires a non-null view model. The tab index is cast straight to GraphViewTabsEnum, so
        /// the tab order must match the enum values, and an index matching none of the four leaves
        /// chart null. It returns true on every path that completes, and failures surface as
        /// exceptions.
        /// </summary>
        public bool ExportGraphReport(string filePath, ReportsViewModel.ExportReportType exportReportType)
        {
            var selectedGraphType = (GraphViewTabsEnum)this.viewModel.SelectedTabIndex;

            SfChart chart = null;

            if (selectedGraphType == GraphViewTabsEnum.All)
                chart = this.sfAllChart;
            else if (selectedGraphType == GraphViewTabsEnum.Temperature)
                chart = this.sfTemperatureChart;
            else if (selectedGraphType == GraphViewTabsEnum.Voltage)
                chart = this.sfVoltageChart;
            else if (selectedGraphType == GraphViewTabsEnum.Pressure)
                chart = this.sfPressureChart;

            // PDF export takes its own path and returns before the image encoder selection.
            if (exportReportType == ReportsViewModel.ExportReportType.PDF)
            {
                ExportGraphAsPDF(filePath, chart);
                return true;
            }

            // WPF elements may only be touched on their owning thread, so rendering runs
            // synchronously through the dispatcher; exceptions thrown inside are rethrown to the
            // caller.
            Dispatcher.Invoke(() =>
            {
                // Maps each image export type to its WPF encoder; any other type leaves encoder
                // null.
                BitmapEncoder encoder = null;

                if (exportReportType == ReportsViewModel.ExportReportType.JPEG)
                    encoder = new JpegBitmapEncoder();
                else if (exportReportType == ReportsViewModel.ExportReportType.PNG)
                    encoder = new PngBitmapEncoder();
                else if (exportReportType == ReportsViewModel.ExportReportType.GIF)
                    encoder = new GifBitmapEncoder();
                else if (exportReportType == ReportsViewModel.ExportReportType.TIFF)
                    encoder = new TiffBitmapEncoder();

                // File.Create overwrites an existing file, and the using block closes it even if
                // Save throws.
                using (System.IO.Stream stm = System.IO.File.Create(filePath))
                {
                    chart.Save(stm, encoder);
                }
            });

            return true;
        }

        /// <summary>
        /// Renders the chart to an in-memory BMP, wraps it as a PdfBitmap and draws it sized to the
        /// landscape page's client area, so the image aspect follows the page and not the chart.
        /// </summary>
        private void ExportGraphAsPDF(string filePath, SfChart chart)
        {
            Dispatcher.Invoke(() =>
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                chart.Save(stream, new BmpBitmapEncoder());

                //Create a new PDF document.
                PdfDocument document = new PdfDocument();

                //Set the PDF page orientation to Landscape.
                document.PageSettings.Orientation = PdfPageOrientation.Landscape;

                //Add a page to the document.
                PdfPage page = document.Pages.Add();

                //Create a PDF bitmap instance.
                Syncfusion.Pdf.Graphics.PdfBitmap bitmap = new Syncfusion.Pdf.Graphics.PdfBitmap(stream);

                // The image is drawn at offset 5,10 with the full client width and height.
                page.Graphics.DrawImage(bitmap, 5, 10, page.GetClientSize().Width, page.GetClientSize().Height);

                stream.Close();

                //Save and close the PDF document.
                document.Save(filePath);
                // Passing true tells Close to release the document's resources as well.
                document.Close(true);
            });
        }

        private void GraphScrollBar_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            // The scroll event only signals the view model; the scroll position and direction are
            // not passed on.
            viewModel?.GraphViewScrollChanged?.Invoke();
        }

        private void legendCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The checkbox Tag carries the sensor key, and blank or missing tags are ignored;
            // Unchecked below mirrors this with false.
            if (sender is CheckBox checkbox)
            {
                if (!String.IsNullOrWhiteSpace(checkbox.Tag?.ToString()))
                {
                    // INSTANCE comes from the static import of SensorsFilter, so visibility state
                    // is kept there rather than in this control.
                    INSTANCE.SetSensorSeriesVisibility(checkbox.Tag.ToString(), true);
                }
            }
        }

        private void legendCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkbox)
            {
                if (!String.IsNullOrWhiteSpace(checkbox.Tag?.ToString()))
                {
                    INSTANCE.SetSensorSeriesVisibility(checkbox.Tag.ToString(), false);
                }
            }
        }

        private void allChartVerticalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // The new X must be a DateTime (otherwise the cast throws) and is converted to a pixel
            // in the plot area. The drag is cancelled within 10 px of either edge, e.g. with width
            // 600, x 595 exceeds 590 and is rejected.
            double x1 = this.sfAllChart.ValueToPoint(this.sfAllChart.PrimaryAxis, ((DateTime)e.NewValue.X2).ToOADate());
            if (x1 > this.sfAllChart.SeriesClipRect.Width - 10 || x1 < 10)
            {
                e.Cancel = true;
            }
        }

        private void allChartHorizontalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // The Y value is mapped through the secondary axis; with a clip height of 300, a y of
            // 5 (under 10) or 295 (over 290) cancels the move.
            double y1 = this.sfAllChart.ValueToPoint(this.sfAllChart.SecondaryAxis, Convert.ToDouble(e.NewValue.Y2));
            if (y1 > this.sfAllChart.SeriesClipRect.Height - 10 || y1 < 10)
            {
                e.Cancel = true;
            }
        }

        private void tempChartHorizontalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // Same 10 px vertical margin rule, applied to the temperature chart.
            double y1 = this.sfTemperatureChart.ValueToPoint(this.sfTemperatureChart.SecondaryAxis, Convert.ToDouble(e.NewValue.Y2));

            if (y1 > this.sfTemperatureChart.SeriesClipRect.Height - 10 || y1 < 10)
            {
                e.Cancel = true;
            }
        }

        private void tempChartVerticalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // Same horizontal rule for the temperature chart's vertical line.
            double x1 = this.sfTemperatureChart.ValueToPoint(this.sfTemperatureChart.PrimaryAxis, ((DateTime)e.NewValue.X2).ToOADate());

            if (x1 > this.sfTemperatureChart.SeriesClipRect.Width - 10 || x1 < 10)
            {
                e.Cancel = true;
            }
        }

        private void volChartHorizontalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // Same vertical margin rule for the voltage chart.
            double y1 = this.sfVoltageChart.ValueToPoint(this.sfVoltageChart.SecondaryAxis, Convert.ToDouble(e.NewValue.Y2));

            if (y1 > this.sfVoltageChart.SeriesClipRect.Height - 10 || y1 < 10)
            {
                e.Cancel = true;
            }
        }

        private void volChartVerticalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // Same horizontal rule for the voltage chart.
            double x1 = this.sfVoltageChart.ValueToPoint(this.sfVoltageChart.PrimaryAxis, ((DateTime)e.NewValue.X2).ToOADate());

            if (x1 > this.sfVoltageChart.SeriesClipRect.Width - 10 || x1 < 10)
            {
                e.Cancel = true;
            }
        }

        private void pressChartHorizontalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // Same vertical margin rule for the pressure chart.
            double y1 = this.sfPressureChart.ValueToPoint(this.sfPressureChart.SecondaryAxis, Convert.ToDouble(e.NewValue.Y2));
            if (y1 > this.sfPressureChart.SeriesClipRect.Height - 10 || y1 < 10)
            {
                e.Cancel = true;
            }
        }

        private void pressChartVerticalLine_DragDelta(object sender, AnnotationDragDeltaEventArgs e)
        {
            // Same horizontal rule for the pressure chart's vertical line.
            double x1 = this.sfPressureChart.ValueToPoint(this.sfPressureChart.PrimaryAxis, ((DateTime)e.NewValue.X2).ToOADate());
            if (x1 > this.sfPressureChart.SeriesClipRect.Width - 10 || x1 < 10)
            {
                e.Cancel = true;
            }
        }
    }
}
