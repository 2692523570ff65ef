/*
 * Turns parsed report records into Syncfusion chart series for four graph tabs (all, temperature,
 * voltage, pressure), and holds the axis ranges, headers and display flags that the chart view
 * binds to. A caller first passes a ReportHandler to SetReportHandler and may set the x-axis
 * interval type with InitializeGrpahViewScroll. RefreshGraphData then builds a date filter, stores
 * the y-value bounds and calls LoadGraphData between the optional suspend and resume delegates.
 * LoadGraphData reads SelectedTabIndex to pick one tab's collection, clears it and queries
 * matching records through GetSensorData. It adds one FastLineSeries per sensor ID and, when
 * CanShowEvents allows, a scatter series of event markers from GetEventsSeries. The current
 * DateFilter and the four y bounds are shared fields, set by RefreshGraphData and reused by later
 * loads such as the one in ShowEventsSeries.
 */
using VELNOLOR.Helpers;
using VELNOLOR.Models.Filters;
using CANManager;
using MahApps.Metro.Controls;
using Microsoft.Toolkit.Wpf.UI.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using Syncfusion.Data.Extensions;
using Syncfusion.UI.Xaml.Charts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Renritia.VELNOLOR.Core;
using Renritia.VELNOLOR.Core.Reports;
using Renritia.Common;
using static Renritia.Common.Enumerations;
using Renritia.Common.Reports;
using NumericalAxis = Syncfusion.UI.Xaml.Charts.NumericalAxis;

namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// This viewmodel represents graph report
    /// </summary>
    public class GraphReportViewModel : Observable
    {
        /// <summary>
        /// This reportHandler has report records 
        /// </summary>
        private ReportHandler mReportHandler;

        /// <summary>
        /// This delegate to suspend events during reload
        /// </summary>
        public Action SuspendChartSeriesNotification;

        /// <summary>
        /// This delegate to resume events after reload
        /// </summary>
        public Action ResumeChartSeriesNotification;

        /// <summary>
        /// This delegate to export graph reports 
        /// </summary>
        public Func<string, ReportsViewModel.ExportReportType, bool> ExportGraphReport;

        /// <summary>
        /// This delegate helps to identify if shape event can be displayed
        /// </summary>
        public Func<bool> CanShowEvents;

        #region All GraphData Series

        /// <summary>
        /// This backing field has selected tab index
        /// </summary>
        private int mSelectedTabIndex;

        /// <summary>
        /// This backing field has show grid lines flag 
        /// </summary>
        private bool mShowAllGraphGridLines;

        /// <summary>
        /// This backing field has axis header
        /// </summary>
        private string mAllGraphAxisHeader;

        /// <summary>
        /// This backing field has grid show grid lines flag 
        /// </summary>
        private bool mShowTempGraphGridLines;

        /// <summary>
        /// This backing field has axis header
        /// </summary>
        private string mTemperatureAxisHeader;

        /// <summary>
        /// This backing field has y axis minimum value
        /// </summary>
        private double? mAllYAxisMinimum;

        /// <summary>
        /// This backing field has y axis maximum value
        /// </summary>
        private double? mAllYAxisMaximum;

        /// <summary>
        /// This backing field has y axis minimum value
        /// </summary>
        private double? mTempYAxisMinimum;

        /// <summary>
        /// This backing field has y axis maximum value
        /// </summary>
        private double? mTempYAxisMaximum;

        /// <summary>
        /// This backing field has  x axis minimum value
        /// </summary>
        private DateTime? mAllXAxisDTMinimum;

        /// <summary>
        /// This backing field has x axis maximum value
        /// </summary>
        private DateTime? mAllXAxisDTMaximum;

        /// <summary>
        /// This backing field has temperature x axis minimum value
        /// </summary>
        private DateTime? mTempXAxisDTMinimum;

        /// <summary>
        /// This backing field has temperature x axis maximum value
        /// </summary>
        private DateTime? mTempXAxisDTMaximum;

        /// <summary>
        /// This graph holds temperature graph chart series
        /// </summary>
        public ChartSeriesCollection TempGraphChartSeries { get; private set; } = new ChartSeriesCollection();

        /// <summary>
        /// This graph holds all graph chart series
        /// </summary>
        public ChartSeriesCollection AllGraphChartSeries { get; private set; } = new ChartSeriesCollection();

        /// <summary>
        /// Filled by LoadGraphData only when the Pressure tab is selected. It is cleared when that
        /// tab reloads with sensors selected, on any load with no sensor selected, and by
        /// ClearInstance.
        /// </summary>
        public ChartSeriesCollection PressureGraphChartSeries { get; private set; } = new ChartSeriesCollection();

        /// <summary>
        /// Filled by LoadGraphData only when the Voltage tab is selected. It is cleared when that
        /// tab reloads with sensors selected, on any load with no sensor selected, and by
        /// ClearInstance.
        /// </summary>
        public ChartSeriesCollection VoltageGraphChartSeries { get; private set; } = new ChartSeriesCollection();

        /// <summary>
        /// This backing field has show track ball info flag
        /// </summary>
        private bool mShowAllGraphTrackBallInfo = true;

        /// <summary>
        /// This backing field has show track ball info flag
        /// </summary>
        private bool mShowTempGraphTrackBallInfo = true;

        /// <summary>
        /// This backing field has trackball tooltip info flag
        /// </summary>
        private bool mShowTrackballTooltipInfoInGraph = true;

        #endregion

        #region Pressure Graph

        /// <summary>
        /// Set together with the other tabs' grid-line flags by ShowGridLinesInSeries.
        /// </summary>
        private bool mShowPressureGraphGridLines;

        /// <summary>
        /// This backing field has axis header
        /// </summary>
        private string mPressureAxisHeader;

        /// <summary>
        /// Holds the refresh start date when the interval type is not Auto, and the date filter's
        /// FromDate when it is Auto.
        /// </summary>
        private DateTime? mPressureXAxisDTMinimum;

        /// <summary>
        /// Holds the refresh end date when the interval type is not Auto, and the filter's ToDate
        /// plus 30 minutes when it is Auto.
        /// </summary>
        private DateTime? mPressureXAxisDTMaximum;

        /// <summary>
        /// This backing field has show track ball info flag
        /// </summary>
        private bool mShowPressureGraphTrackBallInfo = true;

        /// <summary>
        /// This backing field has y axis minimum value
        /// </summary>
        private double? mPressureYAxisMinimum;

        /// <summary>
        /// This backing field has y axis maximum value
        /// </summary>
        private double? mPressureYAxisMaximum;

        #endregion

        #region Voltage Graph

        /// <summary>
        /// Set together with the other tabs' grid-line flags by ShowGridLinesInSeries.
        /// </summary>
        private bool mShowVoltageGraphGridLines;

        /// <summary>
        /// This backing field has show track ball info flag
        /// </summary>
        private bool mShowVoltageGraphTrackBallInfo = true;

        /// <summary>
        /// This backing field has axis header
        /// </summary>
        private string mVoltageAxisHeader;

        /// <summary>
        /// Gets the same start value as the other three x axes on each refresh or load.
        /// </summary>
        private DateTime? mVoltageXAxisDTMinimum;

        /// <summary>
        /// Gets the same end value as the other three x axes, including the 30 minute padding in
        /// Auto mode.
        /// </summary>
        private DateTime? mVoltageXAxisDTMaximum;

        /// <summary>
        /// This backing field has y axis minimum value
        /// </summary>
        private double? mVoltageYAxisMinimum;

        /// <summary>
        /// This backing field has y axis maximum value
        /// </summary>
        private double? mVoltageYAxisMaximum;

        #endregion

        /// <summary>
        /// This backing field has x axis interval
        /// </summary>
        private DateTimeIntervalType mGraphXIntervalType;

        /// <summary>
        /// This backing field has x axis interval
        /// </summary>
        private double mGraphXInterval = 1;

        #region GraphViewScroll

        /// <summary>
        /// InitializeGrpahViewScroll sets this to 1 each time it runs.
        /// </summary>
        private int mGraphScrollBarMinimum;

        /// <summary>
        /// Takes the maximum passed to InitializeGrpahViewScroll.
        /// </summary>
        private int mGraphScrollBarMaximum;

        private int mGraphScrollBarValue;

        private int mGraphScrollBarViewPortSize;

        private bool mIsGraphViewScrollVisible;

        /// <summary>
        /// This filter has the current date range filter
        /// </summary>
        private DateFilter currentDateFilter = new DateFilter();

        #endregion

        /// <summary>
        /// This backing field has isCrossbehavior flag
        /// </summary>
        private bool mIsCrossBehaviorOn;

        /// <summary>
        /// This backing field has horizontal cross line position 
        /// </summary>
        private int mHorizontalCrossLinePos;

        /// <summary>
        /// This backing field has vertical cross line position 
        /// </summary>
        private DateTime mVerticalCrossLinePos;

        /// <summary>
        /// Second vertical cross-line position. LoadGraphData sets it to the filter's ToDate, while
        /// mVerticalCrossLinePos gets FromDate.
        /// </summary>
        private DateTime mVerticalCrossLinePosX2;

        private List<DateTime> allAvailableDates;

        /// <summary>
        /// This date holds current X scale start date
        /// </summary>
        public DateTime CurrentXScaleStartDateTime;

        /// <summary>
        /// This action holds graph view changes
        /// </summary>
        public Action GraphViewScrollChanged;

        /// <summary>
        /// This action helps graph view scroll sync up with text view scroll
        /// </summary>
        public Action<DateTime> SyncTextViewReport;

        /// <summary>
        /// This backing field has sync view flag
        /// </summary>
        private bool mIsSyncView;

        /// <summary>
        /// Value bounds that RefreshGraphData stores and GetSensorData reads. yMin and yMax limit
        /// temperature values, and yRightMin and yRightMax limit all other unit types. Before the
        /// first RefreshGraphData all four are 0, so a load at that point keeps only values whose
        /// ceiling is exactly 0.
        /// </summary>
        private int yMin;

        private int yMax;

        private int yRightMin;

        private int yRightMax;

        #region Ctor

        /// <summary>
        /// This parameterized constructor initializes new instance
        /// </summary>
        public GraphReportViewModel(bool isSyncView)
        {
            // Sync mode pads the top of the value range by 8 above the largest value instead of 5.
            // This also moves the event markers, which sit 5 above that top.
            mIsSyncView = isSyncView;
        }

        /// <summary>
        /// This method set report handler
        /// </summary>
        /// <param name="reportHandler"></param>
        public void SetReportHandler(ReportHandler reportHandler)
        {
            // RefreshGraphData does nothing until a handler with a non-empty date list is set.
            // GetSensorData, GetEventsSeries and GetEndDate read the handler without a null check.
            mReportHandler = reportHandler;
        }

        /// <summary>
        /// This method returns is sync view or not
        /// </summary>
        public bool IsSyncView => mIsSyncView;

        /// <summary>
        /// This property has selected tab index
        /// </summary>
        public int SelectedTabIndex
        {
            get => mSelectedTabIndex;
            // LoadGraphData casts this to GraphViewTabsEnum to choose the collection it clears and
            // fills, so setting it alone does not rebuild any series.
            set => Set(ref mSelectedTabIndex, value);
        }

        /// <summary>
        /// This property has show grid lines flag 
        /// </summary>
        public bool ShowAllGraphGridLines
        {
            get => mShowAllGraphGridLines;
            set => Set(ref mShowAllGraphGridLines, value);
        }

        /// <summary>
        /// This property has show track ball info flag
        /// </summary>
        public bool ShowAllGraphTrackBallInfo
        {
            get => mShowAllGraphTrackBallInfo;
            set => Set(ref mShowAllGraphTrackBallInfo, value);
        }

        /// <summary>
        /// This property has axis header
        /// </summary>
        public string AllGraphAxisHeader
        {
            get => mAllGraphAxisHeader;
            set => Set(ref mAllGraphAxisHeader, value);
        }

        /// <summary>
        /// This property has grid show grid lines flag 
        /// </summary>
        public bool ShowTempGraphGridLines
        {
            get => mShowTempGraphGridLines;
            set => Set(ref mShowTempGraphGridLines, value);
        }

        /// <summary>
        /// This property has show track ball info flag
        /// </summary>
        public bool ShowTempGraphTrackBallInfo
        {
            get => mShowTempGraphTrackBallInfo;
            set => Set(ref mShowTempGraphTrackBallInfo, value);
        }

        /// <summary>
        /// This property has axis header
        /// </summary>
        public string TemperatureAxisHeader
        {
            get => mTemperatureAxisHeader;
            set => Set(ref mTemperatureAxisHeader, value);
        }

        /// <summary>
        /// This property has y axis minimum value
        /// </summary>
        public double? AllYAxisMinimum
        {
            get => mAllYAxisMinimum;
            // LoadGraphData clears this to null when data is found. It sets it to 0, with a
            // maximum of 8, when sensors are selected but no record matches.
            set => Set(ref mAllYAxisMinimum, value);
        }

        /// <summary>
        /// This property has y axis maximum value
        /// </summary>
        public double? AllYAxisMaximum
        {
            get => mAllYAxisMaximum;
            // Cleared to null whenever a load finds data, and set to 8 when sensors are selected
            // but nothing matches.
            set => Set(ref mAllYAxisMaximum, value);
        }

        /// <summary>
        /// This property has y axis minimum value
        /// </summary>
        public double? TempYAxisMinimum
        {
            get => mTempYAxisMinimum;
            // Handled the same way as AllYAxisMinimum, reset on every load that finds data of any
            // tab.
            set => Set(ref mTempYAxisMinimum, value);
        }

        /// <summary>
        /// This property has y axis maximum value
        /// </summary>
        public double? TempYAxisMaximum
        {
            get => mTempYAxisMaximum;
            // Handled the same way as AllYAxisMaximum.
            set => Set(ref mTempYAxisMaximum, value);
        }

        /// <summary>
        /// Comes from one of two paths. RefreshGraphData sets the requested start date when
        /// GraphXIntervalType is not Auto; otherwise LoadGraphData sets the filter's FromDate.
        /// </summary>
        public DateTime? AllXAxisDTMinimum
        {
            get => mAllXAxisDTMinimum;
            set => Set(ref mAllXAxisDTMinimum, value);
        }

        /// <summary>
        /// Comes from one of two paths. RefreshGraphData sets the requested end date when the
        /// interval type is not Auto; otherwise LoadGraphData sets the filter's ToDate plus 30
        /// minutes.
        /// </summary>
        public DateTime? AllXAxisDTMaximum
        {
            get => mAllXAxisDTMaximum;
            set => Set(ref mAllXAxisDTMaximum, value);
        }

        /// <summary>
        /// Follows the same two paths as AllXAxisDTMinimum; all four tabs' x axes always receive
        /// the same value.
        /// </summary>
        public DateTime? TempXAxisDTMinimum
        {
            get => mTempXAxisDTMinimum;
            set => Set(ref mTempXAxisDTMinimum, value);
        }

        /// <summary>
        /// Follows the same two paths as AllXAxisDTMaximum.
        /// </summary>
        public DateTime? TempXAxisDTMaximum
        {
            get => mTempXAxisDTMaximum;
            set => Set(ref mTempXAxisDTMaximum, value);
        }

        /// <summary>
        /// This property has trackball tooltip info flag
        /// </summary>
        public bool ShowTrackballTooltipInfoInGraph
        {
            get => mShowTrackballTooltipInfoInGraph;
            // Sensor series copy this value when they are created and also bind ShowTrackballInfo
            // and ShowTooltip to it by name. RefreshGraphData and ShowChartValuesInGraph both
            // assign it.
            set => Set(ref mShowTrackballTooltipInfoInGraph, value);
        }

        #region Pressure Graph

        /// <summary>
        /// Changed only through ShowGridLinesInSeries, along with the other tabs' grid-line flags.
        /// </summary>
        public bool ShowPressureGraphGridLines
        {
            get => mShowPressureGraphGridLines;
            set => Set(ref mShowPressureGraphGridLines, value);
        }

        /// <summary>
        /// This property has show track ball info flag
        /// </summary>
        public bool ShowPressureGraphTrackBallInfo
        {
            get => mShowPressureGraphTrackBallInfo;
            set => Set(ref mShowPressureGraphTrackBallInfo, value);
        }

        /// <summary>
        /// This property has axis header
        /// </summary>
        public string PressureAxisHeader
        {
            get => mPressureAxisHeader;
            set => Set(ref mPressureAxisHeader, value);
        }

        /// <summary>
        /// Receives the same start value as the other x axes.
        /// </summary>
        public DateTime? PressureXAxisDTMinimum
        {
            get => mPressureXAxisDTMinimum;
            set => Set(ref mPressureXAxisDTMinimum, value);
        }

        /// <summary>
        /// Receives the same end value as the other x axes.
        /// </summary>
        public DateTime? PressureXAxisDTMaximum
        {
            get => mPressureXAxisDTMaximum;
            set => Set(ref mPressureXAxisDTMaximum, value);
        }

        /// <summary>
        /// This property has y axis minimum value
        /// </summary>
        public double? PressureYAxisMinimum
        {
            get => mPressureYAxisMinimum;
            // Nulled on every load that finds data and set to 0 when sensors are selected but
            // nothing matches.
            set => Set(ref mPressureYAxisMinimum, value);
        }

        /// <summary>
        /// This property has y axis maximum value
        /// </summary>
        public double? PressureYAxisMaximum
        {
            get => mPressureYAxisMaximum;
            set => Set(ref mPressureYAxisMaximum, value);
        }

        #endregion

        #region Voltage Graph

        /// <summary>
        /// Changed only through ShowGridLinesInSeries, along with the other tabs' grid-line flags.
        /// </summary>
        public bool ShowVoltageGraphGridLines
        {
            get => mShowVoltageGraphGridLines;
            set => Set(ref mShowVoltageGraphGridLines, value);
        }

        /// <summary>
        /// This property has show track ball info flag
        /// </summary>
        public bool ShowVoltageGraphTrackBallInfo
        {
            get => mShowVoltageGraphTrackBallInfo;
            set => Set(ref mShowVoltageGraphTrackBallInfo, value);
        }

        /// <summary>
        /// This property has axis header
        /// </summary>
        public string VoltageAxisHeader
        {
            get => mVoltageAxisHeader;
            set => Set(ref mVoltageAxisHeader, value);
        }

        /// <summary>
        /// Receives the same start value as the other x axes.
        /// </summary>
        public DateTime? VoltageXAxisDTMinimum
        {
            get => mVoltageXAxisDTMinimum;
            set => Set(ref mVoltageXAxisDTMinimum, value);
        }

        /// <summary>
        /// Receives the same end value as the other x axes.
        /// </summary>
        public DateTime? VoltageXAxisDTMaximum
        {
            get => mVoltageXAxisDTMaximum;
            set => Set(ref mVoltageXAxisDTMaximum, value);
        }

        /// <summary>
        /// This property has y axis minimum value
        /// </summary>
        public double? VoltageYAxisMinimum
        {
            get => mVoltageYAxisMinimum;
            // Nulled on every load that finds data and set to 0 when sensors are selected but
            // nothing matches.
            set => Set(ref mVoltageYAxisMinimum, value);
        }

        /// <summary>
        /// This property has y axis maximum value
        /// </summary>
        public double? VoltageYAxisMaximum
        {
            get => mVoltageYAxisMaximum;
            set => Set(ref mVoltageYAxisMaximum, value);
        }

        #endregion

        /// <summary>
        /// This property returns graph x axis interval 
        /// </summary>
        public double GraphXInterval
        {
            get => mGraphXInterval;
            // Starts at 1 and is replaced by the interval argument of InitializeGrpahViewScroll.
            set => Set(ref mGraphXInterval, value);
        }

        /// <summary>
        /// This property returns x axis interval type
        /// </summary>
        public DateTimeIntervalType GraphXIntervalType
        {
            get => mGraphXIntervalType;
            // Decides how x ranges are set. With Auto, LoadGraphData derives them from the date
            // filter plus 30 minutes. With any other value, RefreshGraphData pins all four x axes
            // to the requested start and end dates.
            set => Set(ref mGraphXIntervalType, value);
        }

        public int GraphScrollBarMinimum
        {
            get => mGraphScrollBarMinimum;
            set => Set(ref mGraphScrollBarMinimum, value);
        }

        public int GraphScrollBarMaximum
        {
            get => mGraphScrollBarMaximum;
            set => Set(ref mGraphScrollBarMaximum, value);
        }

        public int GraphScrollBarValue
        {
            get => mGraphScrollBarValue;
            set => Set(ref mGraphScrollBarValue, value);
        }

        public int GraphScrollBarViewPortSize
        {
            get => mGraphScrollBarViewPortSize;
            set => Set(ref mGraphScrollBarViewPortSize, value);
        }

        public bool IsGraphViewScrollVisible
        {
            get => mIsGraphViewScrollVisible;
            set => Set(ref mIsGraphViewScrollVisible, value);
        }

        /// <summary>
        /// This property has isCrossbehavior flag
        /// </summary>
        public bool IsCrossBehaviorOn
        {
            get => mIsCrossBehaviorOn;
            // ClearInstance turns this off.
            set => Set(ref mIsCrossBehaviorOn, value);
        }

        /// <summary>
        /// This property returns horizontal cross line position
        /// </summary>
        public int HorizontalCrossLinePos
        {
            get => mHorizontalCrossLinePos;
            // Holds half the span of the tab's value range, truncated to int, not the midpoint
            // value. For example, temperatures 20 to 40 outside sync mode give (45 - 20) / 2 =
            // 12.5, stored as 12.
            set => Set(ref mHorizontalCrossLinePos, value);
        }

        /// <summary>
        /// This property returns vertical (x) position
        /// </summary> 
        public DateTime VerticalCrossLinePos
        {
            get => mVerticalCrossLinePos;
            // Moved to the filter's FromDate on each load that has at least one sensor selected.
            set => Set(ref mVerticalCrossLinePos, value);
        }

        public DateTime VerticalCrossLinePosX2
        {
            get => mVerticalCrossLinePosX2;
            // Moved to the filter's ToDate on each load that has at least one sensor selected.
            set => Set(ref mVerticalCrossLinePosX2, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Supplies the unit shown in the temperature axis headers.
        /// </summary>
        private string GetTemperatureUnit()
        {
            // Any unit setting other than Centigrade is labelled as Fahrenheit.
            if (Renritia.Common.Members.TemperatureUnit != Renritia.Common.Enumerations.Temperature.Centigrade)
                return "°F";

            return "°C";
        }

        #endregion

        #region GraphView ScrollBar

        /// <summary>
        /// Call this before RefreshGraphData, because the interval type it stores decides whether
        /// RefreshGraphData or LoadGraphData sets the x-axis ranges.
        /// </summary>
        public void InitializeGrpahViewScroll(int maximum, int interval,DateTimeIntervalType intervalType)
        {
            
            // The scroll range starts at 1, not 0.
            GraphScrollBarMinimum = 1;
            GraphScrollBarMaximum = maximum;
            GraphXInterval = interval;
            GraphXIntervalType = intervalType;
        }

        #endregion

        /// <summary>
        /// Rebuilds the selected tab's chart for startDate to endDate. minYValue and maxYValue
        /// limit temperature values, and the right-axis pair limits pressure and voltage values,
        /// both compared by ceiling. The ±1024 defaults match the strict limit GetSensorData also
        /// applies, so a ceiling of exactly ±1024 is still dropped.
        /// </summary>
        public void RefreshGraphData(DateTime startDate, DateTime endDate, bool showTrackballInfo, bool isFromTabChanged = false, int minYValue = -1024, int maxYValue = 1024, int minYRightVal = -1024, int maxYRightVal = 1024)
        {
            // Kept in fields because LoadGraphData takes no parameters and reaches GetSensorData
            // through them; later reloads reuse these bounds.
            yMin = minYValue;
            yMax = maxYValue;
            yRightMin = minYRightVal;
            yRightMax = maxYRightVal;

            // Without a handler, or with an empty date list, nothing changes: the filter, axes and
            // series keep their previous state.
            if (mReportHandler?.AllDateTimesList != null)
            {
                if (mReportHandler?.AllDateTimesList.Count > 0)
                {
                    #region Filters

                    // A fresh filter is built on every refresh, and LoadGraphData, including
                    // reloads from ShowEventsSeries, reads it afterwards.
                    currentDateFilter = new DateFilter();

                    // The end moves to the last recorded time on endDate's calendar day, which can
                    // be earlier or later than endDate itself. With records at 08:00 and 17:30
                    // that day, the filter ends at 17:30.
                    currentDateFilter.SetDateFilter(startDate, GetEndDate(endDate), DateFilterType.DateRange);

                    // When the interval type is fixed, the axes show exactly the requested dates
                    // rather than the adjusted filter end.
                    if (GraphXIntervalType != DateTimeIntervalType.Auto)
                    {
                        AllXAxisDTMinimum = startDate;
                        AllXAxisDTMaximum = endDate;
                        TempXAxisDTMinimum = startDate;
                        TempXAxisDTMaximum = endDate;
                        PressureXAxisDTMinimum = startDate;
                        PressureXAxisDTMaximum = endDate;
                        VoltageXAxisDTMinimum = startDate;
                        VoltageXAxisDTMaximum = endDate;
                    }

                    #endregion

                    // Set before the load so each new series copies the current flag when it is
                    // created.
                    ShowTrackballTooltipInfoInGraph = showTrackballInfo;
                    // Notifications are suspended around the clear-and-refill of the series and
                    // resumed afterwards; either delegate may be null.
                    SuspendChartSeriesNotification?.Invoke();

                    // Each of these cases runs the same LoadGraphData, which switches on the tab
                    // again itself. An index matching none of the four cases skips the load, but
                    // notifications are still resumed.
                    switch ((GraphViewTabsEnum)SelectedTabIndex)
                    {
                        case GraphViewTabsEnum.All:
                            {
                                LoadGraphData();
                                break;
                            }
                        case GraphViewTabsEnum.Temperature:
                            {
                                LoadGraphData();
                                break;
                            }
                        case GraphViewTabsEnum.Voltage:
                            {
                                LoadGraphData();
                                break;
                            }
                        case GraphViewTabsEnum.Pressure:
                            {
                                LoadGraphData();
                                break;
                            }
                    }

                    ResumeChartSeriesNotification?.Invoke();
                }
            }
        }

        /// <summary>
        /// This method loads all graph with series
        /// </summary>
        private void LoadGraphData()
        {
            // Any exception is logged through CANLogger and not rethrown, so a failed load can
            // leave a collection cleared or only partly filled.
            try
            {
                List<GraphViewData> data = null;
                GraphViewTabsEnum tabIndex = (GraphViewTabsEnum)SelectedTabIndex;

                // In Auto mode every x axis spans the filter, with 30 minutes added at the end. A
                // filter from 08:00 to 17:30 gives an axis from 08:00 to 18:00.
                if (GraphXIntervalType == DateTimeIntervalType.Auto)
                {
                   
                    AllXAxisDTMinimum = currentDateFilter.FromDate;
                    AllXAxisDTMaximum = currentDateFilter.ToDate.AddMinutes(30);
                    TempXAxisDTMinimum = currentDateFilter.FromDate;
                    TempXAxisDTMaximum = currentDateFilter.ToDate.AddMinutes(30);
                    PressureXAxisDTMinimum = currentDateFilter.FromDate;
                    PressureXAxisDTMaximum = currentDateFilter.ToDate.AddMinutes(30);
                    VoltageXAxisDTMinimum = currentDateFilter.FromDate;
                    VoltageXAxisDTMaximum = currentDateFilter.ToDate.AddMinutes(30);

                }
                // axisMax stays 0 when no data is loaded, and both the 0-to-8 fallback check and
                // the event marker height depend on it. axisMaxR and axisMinR stay 0 unless
                // pressure or voltage points exist.
                double axisMax = 0;
                double axisMaxR = 0;
                double axisMinR = 0;
                // The paths name properties of this class, so they resolve only when the target's
                // data context is this view model. One binding object is shared by the right axis
                // and every series.
                Binding showGridLinesBinding = new Binding { Path = new PropertyPath("ShowAllGraphGridLines") };
                Binding showTrackballInfoBinding = new Binding { Path = new PropertyPath("ShowTrackballTooltipInfoInGraph") };

                // Headers are recomputed on each load, so a change of temperature or pressure unit
                // appears after the next reload.
                AllGraphAxisHeader = "Temperature (" + GetTemperatureUnit() + ")";
                TemperatureAxisHeader = "Temperature (" + GetTemperatureUnit() + ")";
                PressureAxisHeader = "Pressure (" + Renritia.Common.Utilities.GetPressureUnit() + ")";
                VoltageAxisHeader = "Voltage (V)";

                // With no sensor selected, the else branch clears all four collections and data
                // stays null.
                bool hasSelectedSensors = SensorsFilter.INSTANCE.SensorsList.Any(x => x.Selected == true);

                if (hasSelectedSensors)
                {
                    switch (tabIndex)
                    {
                        // isAll makes GetSensorData combine temperature, voltage and pressure
                        // records, so the unit type argument is not used by that query.
                        case GraphViewTabsEnum.All:
                            AllGraphChartSeries.Clear();
                            data = GetSensorData(currentDateFilter, ParameterUnitType.All, true);
                            break;
                        case GraphViewTabsEnum.Temperature:
                            TempGraphChartSeries?.Clear();
                            data = GetSensorData(currentDateFilter, ParameterUnitType.Temperature);
                            break;
                        case GraphViewTabsEnum.Voltage:
                            VoltageGraphChartSeries?.Clear();
                            data = GetSensorData(currentDateFilter, ParameterUnitType.Voltage);
                            break;
                        case GraphViewTabsEnum.Pressure:
                            PressureGraphChartSeries?.Clear();
                            data = GetSensorData(currentDateFilter, ParameterUnitType.Pressure);
                            break;
                    }

                    // The cross lines are placed on the filter edges even when no data is found.
                    VerticalCrossLinePos = currentDateFilter.FromDate;
                    VerticalCrossLinePosX2 = currentDateFilter.ToDate;

                    // An empty result leaves the just-cleared collection empty and falls through
                    // to the 0-to-8 fallback below.
                    if (data != null && data.Count > 0)
                    {
                        // Earlier fixed ranges, such as the 0-to-8 fallback, must not carry over
                        // once real data exists.
                        AllYAxisMaximum = null;
                        AllYAxisMinimum = null;
                        TempYAxisMaximum = null;
                        TempYAxisMinimum = null;
                        PressureYAxisMaximum = null;
                        PressureYAxisMinimum = null;
                        VoltageYAxisMaximum = null;
                        VoltageYAxisMinimum = null;

                        // There is one line series per distinct sensor ID, in order of first
                        // appearance in data.
                        var IDs = data.Select(x => x.Id).Distinct();

                    
                        // The maximum is taken over every returned value, so on the All tab
                        // pressure and voltage values also raise it.
                        if (IsSyncView)
                            axisMax = data.Max(x => x.TempValue) + 8;
                        else
                            axisMax = data.Max(x => x.TempValue) + 5;

                        // The minimum has no padding; it only feeds the cross-line position below.
                        double axisMin = data.Min(x => x.TempValue) ;

                        // The temperature-based span is used for the cross line on the All and
                        // Temperature tabs.
                        if (tabIndex == GraphViewTabsEnum.All || tabIndex == GraphViewTabsEnum.Temperature)
                            HorizontalCrossLinePos = (int)((axisMax - axisMin) / 2);

                        // The right-hand range is computed only from pressure and voltage points,
                        // padded by 5 on each side. For example, pressures 1.2 to 3.7 give -3.8
                        // and 8.7.
                        if (tabIndex == GraphViewTabsEnum.All || tabIndex == GraphViewTabsEnum.Pressure || tabIndex == GraphViewTabsEnum.Voltage)
                        {
                            if (data.Any(a => a.ParameterUnitType == ParameterUnitType.Pressure || a.ParameterUnitType == ParameterUnitType.Voltage))
                            {
                                axisMaxR = data.Where(a => a.ParameterUnitType == ParameterUnitType.Pressure || a.ParameterUnitType == ParameterUnitType.Voltage).Max(x => x.TempValue) + 5;
                                axisMinR = data.Where(a => a.ParameterUnitType == ParameterUnitType.Pressure || a.ParameterUnitType == ParameterUnitType.Voltage).Min(x => x.TempValue) - 5;
                            }
                        }

                        // On the Pressure and Voltage tabs the cross line uses the right-hand span
                        // instead, which overwrites nothing since the earlier assignment did not
                        // run.
                        if (tabIndex == GraphViewTabsEnum.Pressure || tabIndex == GraphViewTabsEnum.Voltage)
                            HorizontalCrossLinePos = (int)((axisMaxR - axisMinR) / 2);

                        #region Series with rightAxis
                        // A new axis is built on every load. Both bounds are floored, so -3.8
                        // becomes -4 and 8.7 becomes 8, and the top can fall below the padded
                        // maximum.
                        NumericalAxis rightYAxis = new NumericalAxis
                        {
                           
                            OpposedPosition = true,
                            Header =  "Pressure (" + Renritia.Common.Utilities.GetPressureUnit() + ") & Voltage (V)",
                            Minimum = Math.Floor(axisMinR),
							Maximum = Math.Floor(axisMaxR)
						};

                        
                        // The grid-line visibility follows ShowAllGraphGridLines whichever tab
                        // uses this axis.
                        rightYAxis.SetBinding(ChartAxis.ShowGridLinesProperty, showGridLinesBinding);

                        // For each sensor ID, the series takes its label, colour and visibility
                        // from the sensor filter entry for that ID.
                        foreach (int id in IDs)
                        {
                            SensorInfoXML sensor = SensorsFilter.INSTANCE.GetSensorInfo(id);
                            // sData is never empty here, because each ID came from data, so
                            // sData[0] below always exists.
                            List<GraphViewData> sData = data.Where(x => x.Id == id).ToList();
                            // The sensor's stored RGB colour is used for both the line and its
                            // trackball text.
                            Color color = Color.FromRgb(sensor.Red, sensor.Green, sensor.Blue);

                            // The trackball label uses the first point's acronym for the series
                            // label.
                            var series = new FastLineSeries
                            {
                                XBindingPath = "Time",
                                YBindingPath = "TempValue",
                                ShowTrackballInfo = ShowTrackballTooltipInfoInGraph,
                                ShowEmptyPoints = true,
                                VisibilityOnLegend = Visibility.Visible,
                                LegendIcon = ChartLegendIcon.Circle,
                                Label = sData[0].Acronym,
                                TrackBallLabelTemplate = GetTrackBallTemplate(color),
                                Palette = ChartColorPalette.Custom,
                                Interior = new SolidColorBrush(color),
                                StrokeThickness = 1
                            };

                            // A sensor hidden in the filter still gets a series, only not drawn,
                            // so legend toggling can show it again without a reload.
                            if (!SensorsFilter.INSTANCE.GetSensorSeriesVisibility(sensor.Acronym))
                            {
                                series.IsSeriesVisible = false;
                            }

                            // Both trackball info and tooltip follow
                            // ShowTrackballTooltipInfoInGraph after creation, overriding the value
                            // copied above.
                            series.SetBinding(CartesianSeries.ShowTrackballInfoProperty, showTrackballInfoBinding);
                            series.SetBinding(ChartSeriesBase.ShowTooltipProperty, showTrackballInfoBinding);

                            // On the All and Temperature tabs, only sensors typed PRESSURE or
                            // VOLTAGE, compared case-insensitively through ToUpper, are dashed and
                            // moved to the right axis; the others use the chart's default axis.
                            if (tabIndex != GraphViewTabsEnum.Voltage && tabIndex != GraphViewTabsEnum.Pressure)
                            {
                                if (sData.Count > 0 && (sensor.SensorType.ToUpper() == "PRESSURE" || sensor.SensorType.ToUpper() == "VOLTAGE"))
                                {
                                    series.StrokeDashArray = new DoubleCollection() { 5,3 };
                                    series.YAxis = rightYAxis;
                                    // On the All tab the right axis hides its grid lines once any
                                    // dashed series attaches to it.
                                    if (tabIndex == GraphViewTabsEnum.All)
                                        rightYAxis.ShowGridLines = false;
                                }
                            }
                            else
                            {
                                // On the Pressure and Voltage tabs every line is dashed and stays
                                // on the default axis, so rightYAxis is unused there.
                                series.StrokeDashArray = new DoubleCollection() { 5, 3 };
                            }


                            // The items source is a deferred filter over data, evaluated when the
                            // chart enumerates it; it selects the same points as sData.
                            series.ItemsSource = data.Where(x => x.Id == id);

                            // The series goes into the collection of the tab being loaded.
                            switch (tabIndex)
                            {
                                case GraphViewTabsEnum.All: { AllGraphChartSeries.Add(series); } break;
                                case GraphViewTabsEnum.Temperature: { TempGraphChartSeries.Add(series); } break;
                                case GraphViewTabsEnum.Voltage: { VoltageGraphChartSeries.Add(series); } break;
                                case GraphViewTabsEnum.Pressure: { PressureGraphChartSeries.Add(series); } break;
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    // With no sensor selected, every tab's chart is emptied, not only the selected
                    // one.
                    AllGraphChartSeries.Clear();
                    TempGraphChartSeries.Clear();
                    PressureGraphChartSeries.Clear();
                    VoltageGraphChartSeries.Clear();
                }

                // data?.Count is null when no sensor was selected, and null <= 0 is false. The
                // fallback y ranges of 0 to 8 therefore apply only when sensors are selected but
                // no record matched.
                if (axisMax == 0 && data?.Count <= 0)
                {
                    AllYAxisMinimum = 0;
                    AllYAxisMaximum = 8;
                    TempYAxisMinimum = 0;
                    TempYAxisMaximum = 8;
                    PressureYAxisMinimum = 0;
                    PressureYAxisMaximum = 8;
                    VoltageYAxisMinimum = 0;
                    VoltageYAxisMaximum = 8;
                }

                #region Event BubbleSeries

                // Events are added after the line series, even when no sensor is selected. In that
                // case axisMax is 0 and the markers sit at y = 5.
                if (CanShowEvents != null && CanShowEvents())
                {
                    // Markers sit 5 above the padded maximum. For example, a highest value of 40
                    // outside sync mode gives an axisMax of 45 and markers at 50.
                    FastScatterBitmapSeries eventBubbleSeries = GetEventsSeries(currentDateFilter, axisMax + 5);
                    switch (tabIndex)
                    {
                        case GraphViewTabsEnum.All: { AllGraphChartSeries.Add(eventBubbleSeries); } break;
                        case GraphViewTabsEnum.Temperature: { TempGraphChartSeries.Add(eventBubbleSeries); } break;
                        case GraphViewTabsEnum.Voltage: { VoltageGraphChartSeries.Add(eventBubbleSeries); } break;
                        case GraphViewTabsEnum.Pressure: { PressureGraphChartSeries.Add(eventBubbleSeries); } break;
                    }
                }

                #endregion
            }
            catch (Exception exp)
            {
                // Logs the message and stack trace, then returns, leaving the view in whatever
                // state the load reached.
                CANLogger.WriteLog(string.Format("Graph Report Exception Message - {0} \n Stacktrace - {1}", exp.Message, exp.StackTrace));
            }
        }

        /// <summary>
        /// This method clears Grpah Viewmodel instance
        /// </summary>
        public void ClearInstance()
        {
            // Empties every tab's chart and turns off the cross behaviour; axis ranges and flags
            // keep their values.
            IsCrossBehaviorOn = false;
            AllGraphChartSeries?.Clear();
            TempGraphChartSeries?.Clear();
            PressureGraphChartSeries?.Clear();
            VoltageGraphChartSeries?.Clear();
        }

        /// <summary>
        /// canShow is not read. The reload decides through the CanShowEvents delegate, which must
        /// already reflect the new choice.
        /// </summary>
        public void ShowEventsSeries(bool canShow)
        {
            // Reloads with the stored filter and y bounds, without the suspend and resume
            // delegates that RefreshGraphData uses.
            LoadGraphData();
        }

        public void ShowBreaksSeries(bool canShow)
        {
            // Only FastLineSeries change; the event scatter series is skipped by the type test.
            // Nothing is requeried.
            for (int i = 0; i < AllGraphChartSeries.Count; i++)
            {
                if (AllGraphChartSeries[i] is FastLineSeries)
                    (AllGraphChartSeries[i] as FastLineSeries).ShowEmptyPoints = canShow;
            }

            for (int i = 0; i < TempGraphChartSeries.Count; i++)
            {
                if (TempGraphChartSeries[i] is FastLineSeries)
                    (TempGraphChartSeries[i] as FastLineSeries).ShowEmptyPoints = canShow;
            }

            for (int i = 0; i < PressureGraphChartSeries.Count; i++)
            {
                if (PressureGraphChartSeries[i] is FastLineSeries)
                    (PressureGraphChartSeries[i] as FastLineSeries).ShowEmptyPoints = canShow;
            }

            for (int i = 0; i < VoltageGraphChartSeries.Count; i++)
            {
                if (VoltageGraphChartSeries[i] is FastLineSeries)
                    (VoltageGraphChartSeries[i] as FastLineSeries).ShowEmptyPoints = canShow;
            }
        }

        /// <summary>
        /// Sets all four tabs' grid-line flags to the same value.
        /// </summary>
        public void ShowGridLinesInSeries(bool canShow)
        {
            ShowTempGraphGridLines = canShow;
            ShowAllGraphGridLines = canShow;
            ShowPressureGraphGridLines = canShow;
            ShowVoltageGraphGridLines = canShow;
        }

        /// <summary>
        /// Sets the shared tooltip flag bound into every line series, and each tab's own trackball
        /// flag.
        /// </summary>
        public void ShowChartValuesInGraph(bool canShow)
        {
            ShowTrackballTooltipInfoInGraph = canShow;
            ShowAllGraphTrackBallInfo = canShow;
            ShowTempGraphTrackBallInfo = canShow;
            ShowPressureGraphTrackBallInfo = canShow;
            ShowVoltageGraphTrackBallInfo = canShow;
        }

        public void ShowLegendValuesInGraph(bool canShow)
        {

        }

        #region Private Methods

        /// <summary>
        /// Returns the latest time in the handler's date list on the same calendar day as
        /// currentDateTime. If that day has no entries, it returns the input unchanged.
        /// </summary>
        private DateTime GetEndDate(DateTime currentDateTime)
        {
            DateTime returnDateTime = currentDateTime;

            // Matching is by calendar date only, so any time of day in the input selects the same
            // set.
            var sameDayTimes = mReportHandler.AllDateTimesList.FindAll(x => x.Date == currentDateTime.Date).OrderBy(y => y);
            if (sameDayTimes != null)
            {
                List<DateTime> sameDayTimesList = sameDayTimes.ToList();
                if (sameDayTimesList.Count > 0)
                {
                    return sameDayTimesList[sameDayTimesList.Count - 1];
                }
                else
                {
                    return returnDateTime;
                }
            }

            return returnDateTime;
        }

        /// <summary>
        /// Joins the handler's parsed records to the sensor filter list on record ID and sensor
        /// number, and keeps only selected sensors' data records inside the filter's inclusive time
        /// range. A sensor number listed twice would yield each of its records twice.
        /// </summary>
        private List<GraphViewData> GetSensorData(DateFilter dateFilter, ParameterUnitType parameterUnitType, bool isAll = false)
        {
            List<GraphViewData> graphViewDataList;

            if (isAll)
            {
                // Values are tested by their ceiling against the temperature bounds, or the
                // right-axis bounds for other types, and must also lie strictly inside ±1024. For
                // example, 23.456 is tested as 24 and plotted as 23.46.
                graphViewDataList = (from dataItem in mReportHandler.ParsedADXRecords
                                     join sensorItem in SensorsFilter.INSTANCE.SensorsList
                                     on dataItem.ID equals sensorItem.Number
                                     where dataItem.RecordCategory == DataTypeEnum.Data &&
                                                    sensorItem.Selected == true &&
                                                    (dataItem.ParameterUnitValueType == ParameterUnitType.Temperature || dataItem.ParameterUnitValueType == ParameterUnitType.Voltage || dataItem.ParameterUnitValueType == ParameterUnitType.Pressure) &&
                                                    Math.Ceiling(dataItem.SensorValue) <= (dataItem.ParameterUnitValueType == ParameterUnitType.Temperature ? yMax : yRightMax) &&
                                                    Math.Ceiling(dataItem.SensorValue) >= (dataItem.ParameterUnitValueType == ParameterUnitType.Temperature ? yMin : yRightMin) &&
                                                    Math.Ceiling(dataItem.SensorValue) < 1024 && Math.Ceiling(dataItem.SensorValue) > -1024 &&
                                                    (dataItem.ActualDateTime >= dateFilter.FromDate && dataItem.ActualDateTime <= dateFilter.ToDate)
                                     select new { dataItem, sensorItem })
                                   .ToList()
                                   .ConvertAll(x => new GraphViewData { Id = x.dataItem.ID, Time = x.dataItem.ActualDateTime, TempValue = Math.Round(x.dataItem.SensorValue, 2), Acronym = x.sensorItem.Acronym, ParameterUnitType = x.dataItem.ParameterUnitValueType });
            }
            else
            {
                // This path is the same query restricted to one unit type, used by the
                // Temperature, Voltage and Pressure tabs.
                graphViewDataList = (from dataItem in mReportHandler.ParsedADXRecords
                                     join sensorItem in SensorsFilter.INSTANCE.SensorsList
                                     on dataItem.ID equals sensorItem.Number
                                     where dataItem.RecordCategory == DataTypeEnum.Data &&
                                                    sensorItem.Selected == true && dataItem.ParameterUnitValueType == parameterUnitType &&
                                                    Math.Ceiling(dataItem.SensorValue) <= (dataItem.ParameterUnitValueType == ParameterUnitType.Temperature ? yMax : yRightMax) &&
                                                    Math.Ceiling(dataItem.SensorValue) >= (dataItem.ParameterUnitValueType == ParameterUnitType.Temperature ? yMin : yRightMin) &&
                                                   Math.Ceiling(dataItem.SensorValue) < 1024 && Math.Ceiling(dataItem.SensorValue) > -1024 &&
                                                   (dataItem.ActualDateTime >= dateFilter.FromDate && dataItem.ActualDateTime <= dateFilter.ToDate)
                                     select new { dataItem, sensorItem })
                                   .ToList()
                                   .ConvertAll(x => new GraphViewData { Id = x.dataItem.ID, Time = x.dataItem.ActualDateTime, TempValue = Math.Round(x.dataItem.SensorValue, 2), Acronym = x.sensorItem.Acronym, ParameterUnitType = x.dataItem.ParameterUnitValueType });
            }

            return graphViewDataList;
        }

        /// <summary>
        /// Builds one scatter series holding every selected event record inside the date filter,
        /// all drawn at the same height, yAxisValue.
        /// </summary>
        private FastScatterBitmapSeries GetEventsSeries(DateFilter dateFilter, double yAxisValue)
        {
            // Event records are joined to the events filter list by ID. Each point's tooltip text
            // is the record ID and its content, joined by " - ".
            List<GraphViewData> eventData = (from dataItem in mReportHandler.ParsedADXRecords
                                             join eventItem in EventsFilter.INSTANCE.EventsList
                                             on dataItem.ID equals eventItem.ID
                                             where dataItem.RecordCategory == DataTypeEnum.Event && eventItem.Selected == true &&
                                             (dataItem.ActualDateTime >= dateFilter.FromDate && dataItem.ActualDateTime <= dateFilter.ToDate)
                                             select dataItem)
                 .ToList()
                 .ConvertAll<GraphViewData>(x => new GraphViewData { Id = x.ID, Time = x.ActualDateTime, TempValue = yAxisValue, EventInfo = x.ID + " - " + x.DataContent });

            // Markers are fixed 9 by 9 and blue, kept off the legend and the trackball, and show a
            // tooltip.
            FastScatterBitmapSeries eventBubbleSeries = new FastScatterBitmapSeries()
            {
                XBindingPath = "Time",
                YBindingPath = "TempValue",
                ShowTooltip = true,
                ShowTrackballInfo = false,
                ShowEmptyPoints = true,
                ItemsSource = eventData,
                ScatterHeight = 9,
                ScatterWidth = 9,
                VisibilityOnLegend = Visibility.Collapsed,
                Interior = new SolidColorBrush(Colors.Blue),
                TooltipTemplate = GetEventSeriesDataTemplate(),
            };

            // The tooltip shows for a duration of 5000 and is centred above the marker.
            ChartTooltip.SetShowDuration(eventBubbleSeries, 5000);
            ChartTooltip.SetHorizontalAlignment(eventBubbleSeries, HorizontalAlignment.Center);
            ChartTooltip.SetVerticalAlignment(eventBubbleSeries, VerticalAlignment.Top);

            return eventBubbleSeries;
        }

        /// <summary>
        /// This method returns data template for rendering event tooltip template
        /// </summary>
        /// <returns></returns>
        private DataTemplate GetEventSeriesDataTemplate()
        {
            // Builds the event tooltip in code as a single TextBlock with white text on black.
            DataTemplate dataTemplate = new DataTemplate();
            FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(TextBlock.BackgroundProperty, new SolidColorBrush(Colors.Black));
            textBlockFactory.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.White));
            // The Item segment of the path reaches the plotted GraphViewData, whose EventInfo was
            // set in GetEventsSeries.
            Binding eventBinding = new Binding { Path = new PropertyPath("Item.EventInfo") };
            textBlockFactory.SetValue(TextBlock.TextProperty, eventBinding);
            dataTemplate.VisualTree = textBlockFactory;
            return dataTemplate;
        }

        /// <summary>
        /// This method returns data template for rendering template
        /// </summary>
        /// <returns></returns>
        private DataTemplate GetTrackBallTemplate(Color seriesColor)
        {

            // Builds a trackball label per series, with text in the series colour on a white
            // background, padded and spaced by 2.
            DataTemplate dataTemplate = new DataTemplate();
            FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetValue(TextBlock.BackgroundProperty, new SolidColorBrush(Colors.White));
            textBlockFactory.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(seriesColor));
            // Reads the TrackBallInfo property of the plotted GraphViewData item.
            Binding trackBallBinding = new Binding { Path = new PropertyPath("Item.TrackBallInfo") };
            textBlockFactory.SetValue(TextBlock.PaddingProperty, new Thickness(2));
            textBlockFactory.SetValue(TextBlock.MarginProperty, new Thickness(2));
            textBlockFactory.SetValue(TextBlock.TextProperty, trackBallBinding);
            dataTemplate.VisualTree = textBlockFactory;
            return dataTemplate;
        }

        public void LoadCustomScaleGraph()
        {
        }

        #endregion
    }
}
