/*
 * Backs the reports page: it parses an .adx or .aax log on a worker thread and feeds the result to
 * text, graph, synced-graph and tabular child view models that share one ReportHandler. A file is
 * opened from a file dialog or from OnNavigatedTo. ParsingTask or ParsingAaxFile then builds the
 * handler, and UpdateDataAsPerDates turns the selected date range into the list of distinct days
 * that the text view and the First/Prev/Next/Last buttons walk through. Graph scaling is chosen in
 * an auto/custom drop-down whose settings are snapshotted when it opens, validated as strings, and
 * parsed only when the graph is refreshed. Event and sensor filters are loaded from the handler
 * and written back to the shared filter instances. Exports pick a format from the saved file's
 * extension and report the outcome in a message box.
 */
using VELNOLOR.Contracts.ViewModels;
using VELNOLOR.Helpers;
using VELNOLOR.Models.Filters;
using VELNOLOR.Properties;
using VELNOLOR.Styles;
using VELNOLOR.Views;
using VELNOLOR.Views.Controls;
using Microsoft.Win32;
using Syncfusion.Licensing;
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.Windows.Shared;
using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Renritia.VELNOLOR.Core.Reports;
using Renritia.Common;
using Renritia.Common.Data;
using Renritia.Common.Reports;
using Renritia.Common.Reports.Models;

namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// Child view models must exist before most property setters run. The search setters call the
    /// text view model, and the graph display setters call both graph view models, with no null
    /// checks.
    /// </summary>
    public class ReportsViewModel : _VELNOLORBaseViewModel, INavigationAware
    {
        #region Private Members
        #region File Constants

        /// <summary>
        /// Dialog filters are label and pattern pairs separated by '|'. EXPORT_TEXT_FILTER_TYPE
        /// offers two choices and EXPORT_GRAPH_FILTER_TYPE offers five.
        /// </summary>
        readonly string ADX_FILTER_TYPE = "ADX Files (*.adx;)|*.adx";

        readonly string AAX_FILTER_TYPE = "AAX Files (*.aax;)|*.aax";

        readonly string EXPORT_TEXT_FILTER_TYPE = "Pdf File (*.pdf)|*.pdf|Excel File (*.xls)|*.xls";

        readonly string EXPORT_GRAPH_FILTER_TYPE = "JPEG File (*.jpeg)|*.jpeg|PDF File (*.pdf)|*.pdf|GIF File (*.gif)|*.gif|PNG File (*.png)|*.png|TIFF File (*.tiff)|*.tiff";
        #endregion

        /// <summary>
        /// Output format handed to the child export methods. ExportTextViewReport maps XLS and PDF
        /// extensions onto it, ExportGraphViewReport maps JPEG, PDF, GIF, PNG and TIFF, and both
        /// start from Excel.
        /// </summary>
        public enum ExportReportType
        {
            Excel,
            PDF,
            JPEG,
            GIF,
            PNG,
            TIFF
        }

        /// <summary>
        /// Positions of the preset X-window choices, compared with XScaleListSelectionIndex. Index
        /// 5 has no member here; it is the user-typed hours window, handled separately in
        /// GetDaysFromAutoScale, ValidateXScaleYScale and UpdateDataAsPerDates.
        /// </summary>
        private enum XAutoScale
        {
            HOURS_12,
            HOURS_24,
            DAYS_7,
            DAYS_30,
            DAYS_45
        }
        /// <summary>
        /// First and last timestamps of the parsed .adx file. They are kept apart from the editable
        /// StartDateSelected and EndDateSelected so OnOkSelectedDates can tell when the user has
        /// picked the whole file again.
        /// </summary>
        private DateTime reportStartDate;
        private DateTime reportEndDate;

        /// <summary>
        /// Handed to every child view model after parsing. Each open creates a new handler, so the
        /// children work on whatever SetReportHandler last gave them.
        /// </summary>
        private ReportHandler reportHandler;

        private TextReportViewModel _textReportViewModelObj;

        private TabularReportViewModel _tabularReportViewModelObj;

        /// <summary>
        /// Distinct calendar days inside the selected range, in ascending order. Positions in this
        /// list drive the navigation buttons and the text view scroll bar value.
        /// </summary>
        private ObservableCollection<DateTime> _dataDateTimeList;

        /// <summary>
        /// Header texts shown before any file is opened. The parsing code falls back to the same
        /// string when the handler gives no file path or model number.
        /// </summary>
        private string _reportFileName = "xxxxxxxxxx";

        private string _unitModelNumber = "xxxxxxxxxx";

        private string _controllerType = "xxxxxxxxxx";

        private string _dataAvailableDate = "xxxxxxxxxx";

        private string _currentFileName = "xxxxxxxxxx";

        private string _filePath = "xxxxxxxxxx";

        private bool _isFileOpen;

        private string _selectedRangeDates;

        private string _entireDatesAsString;

        private DateTime _startDateSelected;

        private DateTime _endDateSelected;

        /// <summary>
        /// When true, UpdateDataAsPerDates ignores the start and end pickers for the label and uses
        /// every day in the file.
        /// </summary>
        private bool _isEntireFileSelected;

        /// <summary>
        /// Value of IsEntireFileSelected captured when the date picker loads. OnCancelSelectedDates
        /// restores it, so cancelling undoes a toggle made in the picker.
        /// </summary>
        private bool localEntireFileSelectedBackup;

        private bool _isEventSearchSelected;

        private RangeObservableCollection<FilterItemInfo> _searchEventsList;

        private string _searchEventIdSelected;

        private RangeObservableCollection<FilterItemInfo> _searchAlarmList;

        private string _searchAlarmSelected;

        private bool _isEventBeginFileSelected;

        private bool _isEventSearchForwardSelected;

        private RangeObservableCollection<FilterItemInfo> _searchSensorsList;

        private string _searchSensorSelected;

        /// <summary>
        /// Default comparison for the sensor search. OnSearch passes this text unchanged to
        /// SearchTextViewObject, together with the criteria value parsed as a double.
        /// </summary>
        private string mSearchSensorCriteriaSelected = "Greater than";

        private string _searchSensorCriteriaValue = "0";

        private bool _isSensorBeginFileSelected;

        private bool _isSensorSearchForwardSelected;

        private ObservableCollection<FilterItemInfo> _filterEventsList;

        private bool _selectAllEvents;

        private ObservableCollection<FilterItemInfo> _filterSensorsList;

        private string mProgressText = "Loading . . .";

        private bool _isLoadingProgress;

        private bool _isEnableFirstButton;

        private bool _isEnablePrevButton;

        private bool _isEnableNextButton;

        private bool _isEnableLastButton;

        private bool _selectAllSensors;

        /// <summary>
        /// 0 is the text view, 1 the graph view and 2 the synced text-and-graph view. These numbers
        /// are tested directly in UpdateDataAsPerDates, PerformNavigation,
        /// OnReportTabSelectionChanged and OnExportCommandInvoked.
        /// </summary>
        private int mSelectedReportTabIndex;

        private bool mIsDateNavigationAvailable = true;

        private bool _isEventFilterSelected;

        private bool _isEventSensorFiltered;

        private bool mIsDisplayEventsInGraph = true;

        private bool mIsDisplayBreaksInGraph;

        private bool mIsDisplayGridLinesInGraph;

        private bool mIsDisplayChartValuesInGraph = true;

        private bool mIsDisplayLegendValuesInGraph;

        private int mXScaleListSelectionIndex;

        private bool mIsAutoScaleChecked = true;

        /// <summary>
        /// Units in effect at the last parse. OnNavigatedTo compares them with Members to decide
        /// whether the open file must be parsed again.
        /// </summary>
        private Renritia.Common.Enumerations.Temperature temperatureUnit;

        private Renritia.Common.Enumerations.Pressure pressureUnit;

        private Renritia.Common.Enumerations.Date dateUnit;

        private bool mIsCustomScaleChecked;

        private bool mIsXScaleChecked;

        private bool mIsYScaleChecked;

        /// <summary>
        /// Scale inputs are kept as strings so any text the user types can be held.
        /// ValidateXScaleYScale checks them, and UpdateDataAsPerDates parses them with int.Parse
        /// only after a successful silent check.
        /// </summary>
        private string mUserInputScaleValue;

        private string mYScaleMinValue;

        private string mYScaleMaxValue;

        private string mYScaleRightMaxValue;

        private string mYScaleRightMinValue;

        private bool mIsRightYAxisExist;

        private bool mIsSyncTurnedOn;

        private bool mIsCrossBehaviourOn;

        /// <summary>
        /// Label on the scale drop-down. ValidateXScaleYScale rebuilds it, and a leading '*' marks
        /// settings that failed validation.
        /// </summary>
        private string mScaleText = " Auto Scale ";

        bool _isAdxFile = false;

        bool _isAaxFile = false;

        Thread threadAdxParsing;

        Thread threadAaxParsing;

        /// <summary>
        /// Written by the parsing thread and read on the UI thread in OnDateTimeControlLoaded,
        /// hence volatile. While it is true, picker setup is skipped because the timestamp list is
        /// being rebuilt.
        /// </summary>
        private volatile bool mIsInParsing = false;

        /// <summary>
        /// Default Y ranges that SetYScaleMinMax computes from DATA records. They are copied into
        /// the Y scale strings after conversion to int.
        /// </summary>
        private double leftYMin;

        private double leftYMax;

        private double rightYMin;

        private double rightYMax;

        private bool mIsScaleHasErrors;

        /// <summary>
        /// Set between a confirmed file pick and the start of the parsing thread.
        /// OnReportTabSelectionChanged returns early while it is true.
        /// </summary>
        private bool isInOpenCommand;

        /// <summary>
        /// Snapshot taken by GetCurrentValuesOfAutoScale when the scale drop-down opens.
        /// CancelAutoScaleCommandInvoked writes these values back.
        /// </summary>
        private bool mPrevIsAutoScaleChecked;

        private bool mPrevIsXScaleChecked;

        private int mPrevXScaleListSelectionIndex;

        private string mPrevUserInputScaleValue;

        private bool mPrevIsYScaleChecked;

        private string mPrevYScaleMinValue;

        private string mPrevYScaleMaxValue;

        private string mPrevYScaleRightMinValue;

        private string mPrevYScaleRightMaxValue;

        private bool isCustomScaleHandled;

        private bool isCustomScaleDropDownOpened;

        private string mPrevScaleText;

        /// <summary>
        /// Main graph and synced graph view models. InitializeGraphViewDefaults recreates both
        /// together, and each graph display setter applies the same option to both.
        /// </summary>
        private GraphReportViewModel _graphReportViewModelObj;

        private GraphReportViewModel mSyncGraphViewModelObj;
        #endregion

        /// <summary>
        /// Set from outside this class. SyncTextViewReport invokes it with the nearest recorded
        /// timestamp so the text view can scroll to that time.
        /// </summary>
        public Action<DateTime> ScrollToDatetime;

        #region Properties
        /// <summary>
        /// True from the start of a parse until a parse fails. The open and navigation paths test
        /// it to rebuild the child view models before parsing again.
        /// </summary>
        public bool IsReportOpened { get; private set; }

        /// <summary>
        /// Gates opening of .aax files passed as a navigation parameter in OnNavigatedTo.
        /// </summary>
        public bool ISEngineering => Utilities.blnIsEngineeringMode;
        #endregion

        /// <summary>
        /// Text view defaults come first because InitializeTextViewDefaults sets search properties
        /// whose setters call ClearSearchIndex on the text view model it has just created.
        /// </summary>
        public ReportsViewModel() : base(Resources.Reports_Title)
        {
            InitializeTextViewDefaults();
            InitializeGraphViewDefaults();
            InitializeTabularViewDefaults();
        }

        #region Properties
        public bool IsFileOpen
        {
            get { return _isFileOpen; }
            set { Set(ref _isFileOpen, value); }
        }

        public bool IsLoadingProgress
        {
            get { return _isLoadingProgress; }
            set { Set(ref _isLoadingProgress, value); }
        }

        public TextReportViewModel TextReportViewModelObj
        {
            get { return _textReportViewModelObj; }
            set { Set(ref _textReportViewModelObj, value); }
        }

        public TabularReportViewModel TabularReportViewModelObj
        {
            get { return _tabularReportViewModelObj; }
            set { Set(ref _tabularReportViewModelObj, value); }
        }

        public bool IsAdxFile
        {
            get { return _isAdxFile; }
            set { Set(ref _isAdxFile, value); }
        }

        public bool IsAaxFile
        {
            get { return _isAaxFile; }
            set { Set(ref _isAaxFile, value); }
        }

        public bool CanExecute { get; private set; }

        /// <summary>
        /// Each read of a command property builds a new RelayCommand, so every query from a binding
        /// gets a fresh instance.
        /// </summary>
        public ICommand OpenCommand => new RelayCommand(OnOpenCommandInvoked);

        public ICommand ExportCommand => new RelayCommand(OnExportCommandInvoked);

        public ICommand OpenAdx => new RelayCommand(OpenAdxCommand);

        public ICommand OpenAax => new RelayCommand(OpenAaxCommand);

        public ICommand OpenAcronym => new RelayCommand(OpenAcronymCommand);

        public string ReportFileName
        {
            get { return _reportFileName; }
            set { Set(ref _reportFileName, value); }
        }

        public string UnitModelNumber
        {
            get { return _unitModelNumber; }
            set { Set(ref _unitModelNumber, value); }
        }

        public string ControllerType
        {
            get { return _controllerType; }
            set { Set(ref _controllerType, value); }
        }

        public string DataAvailableDate
        {
            get { return _dataAvailableDate; }
            set { Set(ref _dataAvailableDate, value); }
        }

        public string CurrentReportsFileName
        {
            get { return _currentFileName; }
            set { Set(ref _currentFileName, value); }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { Set(ref _filePath, value); }
        }

        public string SelectedRangeDates
        {
            get { return _selectedRangeDates; }
            set { Set(ref _selectedRangeDates, value); }
        }

        public string EntireDatesAsString
        {
            get { return _entireDatesAsString; }
            set { Set(ref _entireDatesAsString, value); }
        }

        public DateTime StartDateSelected
        {
            get { return _startDateSelected; }
            set { Set(ref _startDateSelected, value); }
        }

        public DateTime EndDateSelected
        {
            get { return _endDateSelected; }
            set { Set(ref _endDateSelected, value); }
        }

        public bool IsEntireFileSelected
        {
            get { return _isEntireFileSelected; }
            set { Set(ref _isEntireFileSelected, value); }
        }

        public bool IsEventSearchSelected
        {
            get { return _isEventSearchSelected; }
            set { Set(ref _isEventSearchSelected, value); }
        }

        public RangeObservableCollection<FilterItemInfo> SearchEventsList
        {
            get { return _searchEventsList; }
            set { Set(ref _searchEventsList, value); }
        }

        public string SearchEventIdSelected
        {
            get { return _searchEventIdSelected; }
            set { Set(ref _searchEventIdSelected, value); }
        }

        public RangeObservableCollection<FilterItemInfo> SearchAlarmList
        {
            get { return _searchAlarmList; }
            set { Set(ref _searchAlarmList, value); }
        }

        public string SearchAlarmSelected
        {
            get { return _searchAlarmSelected; }
            set { Set(ref _searchAlarmSelected, value); }
        }

        /// <summary>
        /// Changing where or which way to search clears the text view's stored search index. This
        /// setter therefore needs TextReportViewModelObj to exist before it is called.
        /// </summary>
        public bool IsEventSearchBeginningSelected
        {
            get { return _isEventBeginFileSelected; }
            set
            {
                Set(ref _isEventBeginFileSelected, value);
                _textReportViewModelObj.ClearSearchIndex();
            }
        }

        public bool IsEventSearchForwardSelected
        {
            get { return _isEventSearchForwardSelected; }
            set
            {
                Set(ref _isEventSearchForwardSelected, value);
                _textReportViewModelObj.ClearSearchIndex();
            }
        }

        public RangeObservableCollection<FilterItemInfo> SearchSensorsList
        {
            get { return _searchSensorsList; }
            set { Set(ref _searchSensorsList, value); }
        }

        public string SearchSensorSelected
        {
            get { return _searchSensorSelected; }
            set { Set(ref _searchSensorSelected, value); }
        }

        public string SearchSensorCriteriaSelected
        {
            get { return mSearchSensorCriteriaSelected; }
            set { Set(ref mSearchSensorCriteriaSelected, value); }
        }

        public string SearchSensorCriteriaValue
        {
            get { return _searchSensorCriteriaValue; }
            set { Set(ref _searchSensorCriteriaValue, value); }
        }

        public bool IsSensorBeginFileSelected
        {
            get { return _isSensorBeginFileSelected; }
            set { Set(ref _isSensorBeginFileSelected, value); }
        }

        public bool IsSensorSearchForwardSelected
        {
            get { return _isSensorSearchForwardSelected; }
            set { Set(ref _isSensorSearchForwardSelected, value); }
        }

        public bool IsEventFilterSelected
        {
            get { return _isEventFilterSelected; }
            set { Set(ref _isEventFilterSelected, value); }
        }

        public ObservableCollection<FilterItemInfo> FilterEventsList
        {
            get { return _filterEventsList; }
            set { Set(ref _filterEventsList, value); }
        }

        /// <summary>
        /// Setting this pushes the value into every item of FilterEventsList.
        /// LoadEventSensorFilters writes the backing field directly so loading does not overwrite
        /// each event's stored selection.
        /// </summary>
        public bool SelectAllEvents
        {
            get { return _selectAllEvents; }
            set
            {
                Set(ref _selectAllEvents, value);
                UpdateAllEventFilterSelection();
            }
        }

        public ObservableCollection<FilterItemInfo> FilterSensorsList
        {
            get { return _filterSensorsList; }
            set { Set(ref _filterSensorsList, value); }
        }

        public bool SelectAllSensors
        {
            get { return _selectAllSensors; }
            set
            {
                Set(ref _selectAllSensors, value);
                UpdateAllSensorFilterSelection();
            }
        }

        public ICommand CancelFilterCommand => new RelayCommand(OnCancelFilter);

        public ICommand OkFilterCommand => new RelayCommand(OnOkFilter);

        public ICommand DateTimeControlLoadedCommand => new RelayCommand<object>(OnDateTimeControlLoaded);

        public ICommand OkSelectedDatesCommand => new RelayCommand(OnOkSelectedDates);

        public ICommand CancelSelectedDatesCommand => new RelayCommand(OnCancelSelectedDates);

        public ICommand CancelSearchCommand => new RelayCommand(OnCancelSearch);

        public ICommand SearchCommand => new RelayCommand(OnSearch);

        public ICommand FirstCollectionCommand => new RelayCommand(OnFirstCollection);

        public ICommand PrevCollectionCommand => new RelayCommand(OnPrevCollection);

        public ICommand NextCollectionCommand => new RelayCommand(OnNextCollection);

        public ICommand LastCollectionCommand => new RelayCommand(OnLastCollection);

        /// <summary>
        /// Day currently shown by the text and synced views. default(DateTime) means no day has
        /// been shown yet, which OnReportTabSelectionChanged treats as nothing to refresh.
        /// </summary>
        public DateTime mSelectedDateDataDateTime;

        private string mSelectedDateData;

        public string SelectedDateData
        {
            get { return mSelectedDateData; }
            set { Set(ref mSelectedDateData, value); }
        }

        public bool IsEnableFirstButton
        {
            get { return _isEnableFirstButton; }
            set { Set(ref _isEnableFirstButton, value); }
        }

        public bool IsEnablePrevButton
        {
            get { return _isEnablePrevButton; }
            set { Set(ref _isEnablePrevButton, value); }
        }

        public bool IsEnableNextButton
        {
            get { return _isEnableNextButton; }
            set { Set(ref _isEnableNextButton, value); }
        }

        public bool IsEnableLastButton
        {
            get { return _isEnableLastButton; }
            set { Set(ref _isEnableLastButton, value); }
        }
        public ObservableCollection<DateTime> DataDateTimeList
        {
            get { return _dataDateTimeList; }
            set { Set(ref _dataDateTimeList, value); }
        }

        public ICommand LoadedCommand => new RelayCommand(OnLoadedPage);

        public ICommand UnloadedCommand => new RelayCommand(OnUnloadedPage);

        public bool IsEventSensorFiltered
        {
            get { return _isEventSensorFiltered; }
            set { Set(ref _isEventSensorFiltered, value); }
        }

        public ICommand EventFilterCheckChangedCommand => new RelayCommand(OnEventFilterCheckChanged);

        public ICommand SensorFilterCheckChangedCommand => new RelayCommand(OnSensorFilterCheckChanged);

        public int SelectedReportTabIndex
        {
            get
            {
                return mSelectedReportTabIndex;
            }
            set
            {
                Set(ref mSelectedReportTabIndex, value);
            }
        }

        public RelayCommand<object> ReportTabSelectionChangedCommand => new RelayCommand<object>(OnReportTabSelectionChanged);

        public string ProgressText
        {
            get { return mProgressText; }
            set { Set(ref mProgressText, value); }
        }

        public bool IsDateNavigationAvailable
        {
            get { return mIsDateNavigationAvailable; }
            set { Set(ref mIsDateNavigationAvailable, value); }
        }

        /// <summary>
        /// Graph display options are forwarded to both graph view models. Field initializers do not
        /// run setters, so only later changes reach the graphs through here.
        /// </summary>
        public bool IsDisplayEventsInGraph
        {
            get { return mIsDisplayEventsInGraph; }
            set
            {
                Set(ref mIsDisplayEventsInGraph, value);

                GraphReportViewModelObj.ShowEventsSeries(mIsDisplayEventsInGraph);

                SyncGraphViewModelObj.ShowEventsSeries(mIsDisplayEventsInGraph);
            }
        }

        public bool IsDisplayBreaksInGraph
        {
            get { return mIsDisplayBreaksInGraph; }
            set
            {
                Set(ref mIsDisplayBreaksInGraph, value);

                GraphReportViewModelObj.ShowBreaksSeries(mIsDisplayBreaksInGraph);

                SyncGraphViewModelObj.ShowBreaksSeries(mIsDisplayBreaksInGraph);
            }
        }

        public bool IsDisplayGridLinesInGraph
        {
            get { return mIsDisplayGridLinesInGraph; }
            set
            {
                Set(ref mIsDisplayGridLinesInGraph, value);

                GraphReportViewModelObj.ShowGridLinesInSeries(mIsDisplayGridLinesInGraph);

                SyncGraphViewModelObj.ShowGridLinesInSeries(mIsDisplayGridLinesInGraph);
            }
        }

        /// <summary>
        /// Chart values and cross behaviour exclude each other, so turning one on turns the other
        /// off. The nested set passes false, which does not set this one back, so the pair settles
        /// after one step.
        /// </summary>
        public bool IsDisplayChartValuesInGraph
        {
            get { return mIsDisplayChartValuesInGraph; }
            set
            {
                Set(ref mIsDisplayChartValuesInGraph, value);

                if (value)
                    IsCrossBehaviourOn = false;

                GraphReportViewModelObj.ShowChartValuesInGraph(mIsDisplayChartValuesInGraph);

                SyncGraphViewModelObj.ShowChartValuesInGraph(mIsDisplayChartValuesInGraph);
            }
        }

        public bool IsDisplayLegendValuesInGraph
        {
            get { return mIsDisplayLegendValuesInGraph; }
            set
            {
                Set(ref mIsDisplayLegendValuesInGraph, value);

                GraphReportViewModelObj.ShowLegendValuesInGraph(mIsDisplayLegendValuesInGraph);

                SyncGraphViewModelObj.ShowLegendValuesInGraph(mIsDisplayLegendValuesInGraph);
            }
        }

        public int XScaleListSelectionIndex
        {
            get { return mXScaleListSelectionIndex; }
            set
            {
                Set(ref mXScaleListSelectionIndex, value);
            }
        }

        public ICommand OkAutoScaleCommand => new RelayCommand(OkAutoScaleCommandInvoked);

        public ICommand CancelAutoScaleCommand => new RelayCommand(CancelAutoScaleCommandInvoked);

        public bool IsAutoScaleChecked
        {
            get { return mIsAutoScaleChecked; }
            set
            {
                Set(ref mIsAutoScaleChecked, value);
            }
        }

        public bool IsCustomScaleChecked
        {
            get { return mIsCustomScaleChecked; }
            set
            {
                Set(ref mIsCustomScaleChecked, value);
            }
        }

        public bool IsXScaleChecked
        {
            get { return mIsXScaleChecked; }
            set
            {
                Set(ref mIsXScaleChecked, value);
            }
        }

        public bool IsYScaleChecked
        {
            get { return mIsYScaleChecked; }
            set
            {
                Set(ref mIsYScaleChecked, value);
            }
        }

        public string UserInputScaleValue
        {
            get { return mUserInputScaleValue; }
            set
            {
                Set(ref mUserInputScaleValue, value);
            }
        }

        public string YScaleMinValue
        {
            get { return mYScaleMinValue; }
            set
            {
                Set(ref mYScaleMinValue, value);
            }
        }

        public string YScaleMaxValue
        {
            get { return mYScaleMaxValue; }
            set
            {
                Set(ref mYScaleMaxValue, value);
            }
        }

        public string YScaleRightMaxValue
        {
            get { return mYScaleRightMaxValue; }
            set
            {
                Set(ref mYScaleRightMaxValue, value);
            }
        }

        public string YScaleRightMinValue
        {
            get { return mYScaleRightMinValue; }
            set
            {
                Set(ref mYScaleRightMinValue, value);
            }
        }

        public bool IsRightYAxisExist
        {
            get
            {
                return mIsRightYAxisExist;
            }
            set
            {
                Set(ref mIsRightYAxisExist, value);
            }
        }

        public bool IsSyncTurnedOn
        {
            get
            {
                return mIsSyncTurnedOn;
            }
            set
            {
                Set(ref mIsSyncTurnedOn, value);
            }
        }

        public bool IsCrossBehaviourOn
        {
            get
            {
                return mIsCrossBehaviourOn;
            }
            set
            {
                Set(ref mIsCrossBehaviourOn, value);

                // Turning cross behaviour on clears chart values. That setter receives false and
                // leaves this property alone.
                if (value)
                    IsDisplayChartValuesInGraph = false;

                GraphReportViewModelObj.IsCrossBehaviorOn = value;

                SyncGraphViewModelObj.IsCrossBehaviorOn = value;
            }
        }

        /// <summary>
        /// Invokes the text view's configuration callback if one is set; nothing happens when none
        /// is attached.
        /// </summary>
        public ICommand ShowConfigCommand => new RelayCommand(() =>
        {
            TextReportViewModelObj?.ShowCurrentConfiguration?.Invoke();
        });

        public string ScaleText
        {
            get { return mScaleText; }
            set
            {
                Set(ref mScaleText, value);
            }
        }

        public bool IsScaleHasErrors
        {
            get { return mIsScaleHasErrors; }
            set
            {
                Set(ref mIsScaleHasErrors, value);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Passed to both graph view models as a callback, so they read the current events toggle
        /// rather than a copy.
        /// </summary>
        private bool CanShowEvents()
        {
            return IsDisplayEventsInGraph;
        }
        /// <summary>
        /// Replaces the text view model and restores the search defaults. The assignment comes
        /// first because IsEventSearchBeginningSelected and IsEventSearchForwardSelected call
        /// ClearSearchIndex on it.
        /// </summary>
        private void InitializeTextViewDefaults()
        {
            TextReportViewModelObj = new TextReportViewModel(this);

            //Search Box Defaults
            IsEventFilterSelected = true;
            IsEventSearchSelected = true;

            IsEventSearchBeginningSelected = true;
            IsEventSearchForwardSelected = true;

            IsSensorBeginFileSelected = true;
            IsSensorSearchForwardSelected = true;
        }

        private void InitializeTabularViewDefaults()
        {
            TabularReportViewModelObj = new TabularReportViewModel(this);
        }

        /// <summary>
        /// Resets invalid scale settings before asking for a file. Once a file is chosen, it
        /// rebuilds the text and graph view models if a report was already open and parses the .adx
        /// on a new thread. Units are captured at this point so OnNavigatedTo can detect a later
        /// change. The thread copies the current culture, so parsing and date formatting use the
        /// user's settings.
        /// </summary>
        private void OnOpenCommandInvoked()
        {
            // Validated without messages; on failure every scale option is reset so the next file
            // opens with auto scale.
            if (!ValidateXScaleYScale(false))
            {
                IsScaleHasErrors = false;
                IsAutoScaleChecked = true;
                ScaleText = " Auto Scale ";
                IsCustomScaleChecked = false;
                IsXScaleChecked = false;
                IsYScaleChecked = false;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = ADX_FILTER_TYPE;


            // The dialog starts in the download folder, and RestoreDirectory puts the process's
            // current directory back after the dialog closes.
            openFileDialog.InitialDirectory = Renritia.CANManager.CANDriver.DownloadedFolderPath;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == true)
            {
                isInOpenCommand = true;
                if (IsReportOpened)
                {
                    InitializeTextViewDefaults();

                    InitializeGraphViewDefaults();
                }

                temperatureUnit = Members.TemperatureUnit;
                pressureUnit = Members.PressureUnit;
                dateUnit = Members.DateUnit;

                threadAdxParsing = new Thread(ParsingTask);
                threadAdxParsing.CurrentCulture = CultureInfo.CurrentCulture;
                threadAdxParsing.Start(openFileDialog.FileName);
                isInOpenCommand = false;
            }
        }

        /// <summary>
        /// Same flow as the .adx open, but with the .aax filter, no scale reset, and only the
        /// tabular view model rebuilt before ParsingAaxFile runs.
        /// </summary>
        private void OpenAaxCommand()
        {
            isInOpenCommand = false;

            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = AAX_FILTER_TYPE;


            openFileDialog.InitialDirectory = Renritia.CANManager.CANDriver.DownloadedFolderPath;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == true)
            {
                isInOpenCommand = true;

                if (IsReportOpened)
                {
                    InitializeTabularViewDefaults();
                }

                temperatureUnit = Members.TemperatureUnit;
                pressureUnit = Members.PressureUnit;
                dateUnit = Members.DateUnit;

                threadAaxParsing = new Thread(ParsingAaxFile);
                threadAaxParsing.CurrentCulture = CultureInfo.CurrentCulture;
                threadAaxParsing.Start(openFileDialog.FileName);
                isInOpenCommand = false;
            }
        }

        /// <summary>
        /// Parses an .aax file on a worker thread into the tabular view. The handler is built with
        /// false as its second argument, where ParsingTask passes true. On success the file name
        /// and path are published and the progress overlay is hidden. On failure the report is
        /// marked not opened, and a message appears only for an exception of exactly type
        /// IOException, shown through the dispatcher because this runs off the UI thread.
        /// </summary>
        private void ParsingAaxFile(object filename)
        {
            try
            {
                IsReportOpened = true;
                string filePath = filename as string;

                ProgressText = "Loading . . .";
                IsLoadingProgress = true;

                IsAdxFile = false;
                IsAaxFile = true;

                reportHandler = new ReportHandler(filePath, false);

                reportHandler.GetAAXFileParsedData();

                TabularReportViewModelObj.SetReportHandler(reportHandler);

                TabularReportViewModelObj.LoadIODumpTable();


                    // The shown name comes from the path passed in, but only when the handler
                    // reports a non-empty current path.
                    CurrentReportsFileName = string.IsNullOrEmpty(reportHandler.CurrentFilePath) ? "xxxxxxxxxx" : Path.GetFileName(filePath);

                FilePath = filePath;

                IsFileOpen = true;

                mIsInParsing = false;

                IsLoadingProgress = false;
            }
            catch (Exception ex)
            {
                mIsInParsing = false;

                IsLoadingProgress = false;

                IsReportOpened = false;

                if (ex.GetType() == typeof(IOException))
                {
                    Application.Current.Dispatcher.Invoke(() => MessageBox.Show("File is being used by another application, please close the file before opening.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error));
                }
            }
        }
        /// <summary>
        /// The dedicated .adx command runs the same flow as OpenCommand.
        /// </summary>
        private void OpenAdxCommand()
        {
            OnOpenCommandInvoked();
        }

        /// <summary>
        /// Parses an .adx file on a worker thread and hands the shared handler to the text, graph
        /// and synced graph view models. It then fills the header texts, selects the whole file,
        /// refreshes the data and computes the default Y scales. The progress overlay is hidden at
        /// the end of UpdateDataAsPerDates, not here. Any exception lands in the catch, which
        /// clears the loading state; only an exception of exactly type IOException is shown to the
        /// user.
        /// </summary>
        private void ParsingTask(object filename)
        {
            try
            {
                mIsInParsing = true;
                IsReportOpened = true;
                string filePath = filename as string;

                ProgressText = "Loading . . .";
                IsLoadingProgress = true;

                IsAdxFile = true;
                IsAaxFile = false;

                reportHandler = new ReportHandler(filePath, true);

                // Parsing finishes before any child sees the handler; the filter lists are built
                // from the parsed data next.
                reportHandler.GetADXFileParsedData();


                // Display the Data filters. Load the data to filter list, if available
                // Call it with Dispatcher from Thread to maintain the UI synchronization
                Application.Current.Dispatcher.Invoke(() => {
                    LoadEventSensorFilters();
                });


                TextReportViewModelObj.SetReportHandler(reportHandler);

                GraphReportViewModelObj.SetReportHandler(reportHandler);

                SyncGraphViewModelObj.SetReportHandler(reportHandler);

                FilePath = filePath;

                IsFileOpen = true;

                UnitModelNumber = string.IsNullOrEmpty(reportHandler.CurrentADXFileInfo.ModelNumber) ? "xxxxxxxxxx" : reportHandler.CurrentADXFileInfo.ModelNumber;

                ControllerType = "VELNOLOR";

                // The editable range and the stored full range both start at the file's earliest
                // and latest timestamps. Min and Max throw on an empty list, which ends in the
                // catch below.
                reportStartDate = StartDateSelected = reportHandler.AllDateTimesList.Min();
                reportEndDate = EndDateSelected =  reportHandler.AllDateTimesList.Max();

                // DateFormatSelected controls how the range reads. The same string becomes
                // EntireDatesAsString, the label UpdateDataAsPerDates shows while the whole file
                // is selected.
                DataAvailableDate = StartDateSelected.ToString(DateFormatSelected) + " - " + EndDateSelected.ToString(DateFormatSelected);

                CurrentReportsFileName = string.IsNullOrEmpty(reportHandler.CurrentFilePath) ? "xxxxxxxxxx" : Path.GetFileName(reportHandler.CurrentFilePath);

                // A negative index means no tab is chosen. Forcing 0 gives later switches on
                // SelectedTabIndex, such as the one in SetYScaleMinMax, a tab to match.
                if (TextReportViewModelObj.SelectedTabIndex < 0)
                    TextReportViewModelObj.SelectedTabIndex = 0;

                if (GraphReportViewModelObj.SelectedTabIndex < 0)
                    GraphReportViewModelObj.SelectedTabIndex = 0;

                if (SyncGraphViewModelObj.SelectedTabIndex < 0)
                    SyncGraphViewModelObj.SelectedTabIndex = 0;

                IsEntireFileSelected = true;

                EntireDatesAsString = DataAvailableDate;

                // Fills DataDateTimeList and shows the first day. SetYScaleMinMax then overwrites
                // the Y scale strings with the new file's ranges.
                UpdateDataAsPerDates();

                SetYScaleMinMax();

                GraphReportViewModelObj.IsCrossBehaviorOn = IsCrossBehaviourOn;

                SyncGraphViewModelObj.IsCrossBehaviorOn = IsCrossBehaviourOn;

                // Only the All graph tab is filled with both left- and right-axis values by
                // SetYScaleMinMax, so this flag is true just for that tab.
                IsRightYAxisExist = (GraphReportViewModelObj.SelectedTabIndex == (int)GraphViewTabsEnum.All);

                ReportTabSelectionChangedCommand.OnCanExecuteChanged();

                mIsInParsing = false;
            }
            catch (Exception ex)
            {
                mIsInParsing = false;

                IsLoadingProgress = false;

                IsReportOpened = false;

                if (ex.GetType() == typeof(IOException))
                {
                    Application.Current.Dispatcher.Invoke(() => MessageBox.Show("File is being used by another application, please close the file before opening.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error));
                }
            }
        }

        /// <summary>
        /// Shows the acronym list in the shared dialog window, owned by the main window.
        /// </summary>
        private void OpenAcronymCommand()
        {
            var dialog = DialogWindow.Instance;

            dialog.Owner = Application.Current.MainWindow;

            dialog.Title = "Acronym List";

            dialog.SetWindowStyle(WindowStyle.SingleBorderWindow);
            
            var control = new AcronymListControl() { DataContext = new AcronymListViewModel() };

            dialog.ShowDialog(control);
        }


        /// <summary>
        /// Derives the default Y-axis ranges from the parsed DATA records. Temperature values feed
        /// the left axis, and pressure and voltage values feed the right axis. Readings at or
        /// beyond ±1024 are left out, which is the same bound used elsewhere as the unscaled axis
        /// span. A right axis with no matching record gets 0 for both limits. If no temperature
        /// record matches, Min or Max throws InvalidOperationException. During
        /// ParsingTask that lands in its catch and the report is marked not opened.
        /// </summary>
        private void SetYScaleMinMax()
        {
            // For Left Y Axis
            this.leftYMin = this.reportHandler.ParsedADXRecords.Where((ReportDataModel x) => x.RecordCategory == DataTypeEnum.DATA && x.ParameterUnitValueType == ParameterUnitType.TEMPERATURE && x.SensorValue > -1024.0).Select((ReportDataModel y) => Math.Round(y.SensorValue, 2)).Min();
            this.leftYMax = this.reportHandler.ParsedADXRecords.Where((ReportDataModel x) => x.RecordCategory == DataTypeEnum.DATA && x.ParameterUnitValueType == ParameterUnitType.TEMPERATURE && x.SensorValue < 1024.0).Select((ReportDataModel y) => Math.Round(y.SensorValue, 2)).Max();
            // For Right Y Axis
            this.rightYMin = this.reportHandler.ParsedADXRecords.Where((ReportDataModel x) =>
            {
                if (x.RecordCategory == DataTypeEnum.DATA)
                {
                    bool flag = x.ParameterUnitValueType == ParameterUnitType.PRESSURE;
                    if (!flag)
                    {
                        flag = x.ParameterUnitValueType == ParameterUnitType.VOLTAGE;
                    }
                    if (flag)
                    {
                        return x.SensorValue > -1024.0;
                    }
                }
                return false;
            }).Select((ReportDataModel y) => Math.Round(y.SensorValue, 2)).DefaultIfEmpty().Min();
            this.rightYMax = this.reportHandler.ParsedADXRecords.Where((ReportDataModel x) =>
            {
                if (x.RecordCategory == DataTypeEnum.DATA)
                {
                    bool flag = x.ParameterUnitValueType == ParameterUnitType.PRESSURE;
                    if (!flag)
                    {
                        flag = x.ParameterUnitValueType == ParameterUnitType.VOLTAGE;
                    }
                    if (flag)
                    {
                        return x.SensorValue < 1024.0;
                    }
                }
                return false;
            }).Select((ReportDataModel y) => Math.Round(y.SensorValue, 2)).DefaultIfEmpty().Max();
            // Values are rounded to 2 places and then converted with Convert.ToInt32, which rounds
            // halves to even: 22.5 becomes 22 and 23.5 becomes 24. The Voltage and Pressure tabs
            // put the right-axis range into the left-axis fields. Any other tab index leaves the
            // strings unchanged.
            switch ((GraphViewTabsEnum)this.GraphReportViewModelObj.SelectedTabIndex)
            {
                case GraphViewTabsEnum.All:
                    {
                        this.YScaleMinValue = Convert.ToInt32(this.leftYMin).ToString();
                        this.YScaleMaxValue = Convert.ToInt32(this.leftYMax).ToString();
                        this.YScaleRightMinValue = Convert.ToInt32(this.rightYMin).ToString();
                        this.YScaleRightMaxValue = Convert.ToInt32(this.rightYMax).ToString();
                        break;
                    }
                case GraphViewTabsEnum.Temperature:
                    {
                        this.YScaleMinValue = Convert.ToInt32(this.leftYMin).ToString();
                        this.YScaleMaxValue = Convert.ToInt32(this.leftYMax).ToString();
                        break;
                    }
                case GraphViewTabsEnum.Voltage:
                case GraphViewTabsEnum.Pressure:
                    {
                        this.YScaleMinValue = Convert.ToInt32(this.rightYMin).ToString();
                        this.YScaleMaxValue = Convert.ToInt32(this.rightYMax).ToString();
                        break;
                    }
            }
            // Freshly computed defaults always count as valid.
            this.IsScaleHasErrors = false;
        }

        /// <summary>
        /// Called by the main graph when its scroll bar moves. Only a custom time window depends on
        /// the scroll position, so other modes skip the refresh.
        /// </summary>
        public void GraphViewScrollChanged()
        {
            if (IsXScaleChecked)
                UpdateDataAsPerDates();
        }
        /// <summary>
        /// Rebuilds the day list for the current range and redraws whichever report tab is
        /// selected. The label is set first. The list refill, tab refresh and button states run
        /// inside Dispatcher.Invoke because this method is also called from the parsing thread.
        /// Every path through that block clears IsLoadingProgress, including the early return on
        /// invalid scale values.
        /// </summary>
        private void UpdateDataAsPerDates()
        {
            // Any stored search position refers to the old day list, so it is cleared first.
            _textReportViewModelObj.ClearSearchIndex();

            if (!_isEntireFileSelected)
            {
                SelectedRangeDates = StartDateSelected.ToString(DateFormatSelected) + " - " + EndDateSelected.ToString(DateFormatSelected);
            }
            else
            {
                SelectedRangeDates = EntireDatesAsString;
            }

            DataDateTimeList = new ObservableCollection<DateTime>();

            Application.Current.Dispatcher.Invoke(() => {
                if (IsEntireFileSelected)
                {
                    // Timestamps collapse to their dates, so three days with many readings each
                    // give a list of three midnight values in ascending order.
                    DataDateTimeList = new ObservableCollection<DateTime>(reportHandler.AllDateTimesList.Select((DateTime x) => x.Date).Distinct().OrderBy((DateTime x) => x.Date));
                }
                else
                {
                    // The range test compares dates only, so both end days are included whatever
                    // time of day the pickers hold.
                    DataDateTimeList = new ObservableCollection<DateTime>(reportHandler.AllDateTimesList.Select((DateTime x) => x.Date).Distinct().Where((DateTime y) => y.Date >= StartDateSelected.Date && y.Date <= EndDateSelected.Date).OrderBy((DateTime x) => x.Date));
                }

                if (DataDateTimeList.Count > 0)
                {
                    // Date Label value
                    SelectedDateData = DataDateTimeList[0].ToString(DateFormatSelected);

                    // Keep the date time object to identify the data on TAB change
                    mSelectedDateDataDateTime = DataDateTimeList[0];

                    // Tab 0: the text view gets the full day list for its scroll bar and shows the
                    // first day.
                    if (SelectedReportTabIndex == 0)
                    {
                        IsDateNavigationAvailable = true;

                        _textReportViewModelObj.InitializeScrollObjects(DataDateTimeList.ToList());

                        _textReportViewModelObj.RefreshData(DataDateTimeList[0]);
                    }
                    else if (SelectedReportTabIndex == 1)
                    {
                        // Tab 1: the graph covers the selected range, so day navigation is
                        // switched off.
                        IsDateNavigationAvailable = false;

                        // Custom scaling applies only when at least one custom axis is ticked. The
                        // values are checked again silently because this method also runs from
                        // file opens and scrolling.
                        if (this.IsCustomScaleChecked && (IsXScaleChecked || IsYScaleChecked))
                        {
                            bool isValidScaleValues = ValidateXScaleYScale(showMessage: false);

                            IsScaleHasErrors = !isValidScaleValues;

                            if (!isValidScaleValues)
                            {
                                // On invalid values the report stays marked opened, the label is
                                // starred and the graph is not redrawn.
                                IsReportOpened = true;
                                ScaleText = " *Auto Scale ";
                                IsLoadingProgress = false;
                                return;
                            }

                            GraphReportViewModelObj.IsGraphViewScrollVisible = true;

                            DateTime graphStartDateTime = StartDateSelected;
                            DateTime graphEndDateTime = EndDateSelected;

                            if (IsXScaleChecked)
                            {
                                DateTimeIntervalType intervalType;
                                int interval = 1;
                                double scrollRangeLength;
                                // Window width in days: 12 hours gives 0.5, and a typed value of 6
                                // hours gives 0.25.
                                double daysFromAutoScale = GetDaysFromAutoScale();

                                // The 12-hour, 24-hour and typed-hours windows scroll in one-hour
                                // steps; the longer presets scroll in days.
                                if (XScaleListSelectionIndex == (int)XAutoScale.HOURS_12 || XScaleListSelectionIndex == (int)XAutoScale.HOURS_24 || XScaleListSelectionIndex == 5)
                                {
                                    intervalType = DateTimeIntervalType.Hours;
                                    interval = 1;
                                    scrollRangeLength = EndDateSelected.Subtract(StartDateSelected).TotalHours;
                                    // The scroll bar value is an offset in steps from the range
                                    // start. With a start of 08:00 and a value of 3 in hour mode,
                                    // the window moves to 11:00.
                                    if (GraphReportViewModelObj.GraphScrollBarValue > 0)
                                    {
                                        graphStartDateTime = graphStartDateTime.AddHours(GraphReportViewModelObj.GraphScrollBarValue);
                                    }
                                }
                                else
                                {
                                    intervalType = DateTimeIntervalType.Days;
                                    interval = 1;
                                    scrollRangeLength = EndDateSelected.Subtract(StartDateSelected).TotalDays;
                                    if (GraphReportViewModelObj.GraphScrollBarValue > 0)
                                    {
                                        graphStartDateTime = graphStartDateTime.AddDays(GraphReportViewModelObj.GraphScrollBarValue);
                                    }
                                }

                                // The end is the start plus the window length, so a 12-hour window
                                // from 11:00 ends at 23:00.
                                graphEndDateTime = graphStartDateTime.AddDays(daysFromAutoScale);

                                // The int cast drops fractions, so a range of 30.5 hours gives 30
                                // scroll steps.
                                GraphReportViewModelObj.InitializeGrpahViewScroll((int)scrollRangeLength, interval, intervalType);
                            }
                            else
                            {
                                GraphReportViewModelObj.IsGraphViewScrollVisible = false;
                                GraphReportViewModelObj.GraphXInterval = 1;
                                GraphReportViewModelObj.GraphXIntervalType = DateTimeIntervalType.Auto;
                            }
                            // Validated strings become explicit axis limits. Without a Y scale
                            // both axes get ±1024, the same bounds SetYScaleMinMax uses to leave
                            // out readings.
                            if (IsYScaleChecked)
                            {
                                GraphReportViewModelObj.RefreshGraphData(graphStartDateTime, graphEndDateTime, IsDisplayChartValuesInGraph, false, int.Parse(YScaleMinValue), int.Parse(YScaleMaxValue), int.Parse(YScaleRightMinValue), int.Parse(YScaleRightMaxValue));
                            }
                            else
                            {
                                GraphReportViewModelObj.RefreshGraphData(graphStartDateTime, graphEndDateTime, IsDisplayChartValuesInGraph, false, -1024, 1024, -1024, 1024);
                            }
                        }
                        else
                        {
                            // Auto scale: no scroll bar, an automatic X interval, and the whole
                            // selected range.
                            GraphReportViewModelObj.IsGraphViewScrollVisible = false;
                            GraphReportViewModelObj.GraphXInterval = 1;
                            GraphReportViewModelObj.GraphXIntervalType = DateTimeIntervalType.Auto;
                            GraphReportViewModelObj.RefreshGraphData(StartDateSelected, EndDateSelected, IsDisplayChartValuesInGraph, false, -1024, 1024, -1024, 1024);
                        }

                        IsRightYAxisExist = (GraphReportViewModelObj.SelectedTabIndex == (int)GraphViewTabsEnum.All);

                    }
                    else if (SelectedReportTabIndex == 2)
                    {
                        // Tab 2: the text view and the synced graph both show just the first day,
                        // with the synced graph's own scroll bar hidden.
                        IsDateNavigationAvailable = true;

                        SyncGraphViewModelObj.IsGraphViewScrollVisible = false;

                        _textReportViewModelObj.InitializeScrollObjects(DataDateTimeList.ToList());

                        _textReportViewModelObj.RefreshData(DataDateTimeList[0]);

                        SyncGraphViewModelObj.RefreshGraphData(DataDateTimeList[0], DataDateTimeList[0], IsDisplayChartValuesInGraph, false, -1024, 1024, -1024, 1024);
                    }

                    //Navigation Buttons Enable & Disable Based On List Count
                    IsEnableFirstButton = false;
                    IsEnablePrevButton = false;
                    IsEnableNextButton = true;
                    IsEnableLastButton = true;

                    // With one day there is nowhere to move, so all four buttons end up disabled.
                    if (DataDateTimeList.Count == 1)
                    {
                        IsEnableNextButton = false;
                        IsEnableLastButton = false;
                    }
                }

                IsLoadingProgress = false;
            });
        }

        /// <summary>
        /// Converts the X-window choice into days. The presets map to 0.5, 1, 7, 30 and 45. Index 5
        /// divides the typed hours by 24, so 18 hours gives 0.75. A blank entry or any other index
        /// gives -1.
        /// </summary>
        private double GetDaysFromAutoScale()
        {
            switch (XScaleListSelectionIndex)
            {
                case (int)XAutoScale.HOURS_12:
                    return 0.5;
                case (int)XAutoScale.HOURS_24:
                    return 1;
                case (int)XAutoScale.DAYS_7:
                    return 7;
                case (int)XAutoScale.DAYS_30:
                    return 30;
                case (int)XAutoScale.DAYS_45:
                    return 45;
                case 5:
                    if (string.IsNullOrWhiteSpace(UserInputScaleValue))
                    {
                        return -1;

                    }
                    return double.Parse(UserInputScaleValue) / 24;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Builds fresh filter and search lists from the handler's enabled events, applicable
        /// alarms and enabled sensors, skipping IDs that have no entry in the matching lookup. The
        /// select-all backing fields are written directly: each starts true and drops to false at
        /// the first unselected item, so the setters cannot overwrite stored selections.
        /// ParsingTask runs this through the dispatcher because it creates new collections that the
        /// page binds to.
        /// </summary>
        private void LoadEventSensorFilters()
        {
            FilterEventsList = new ObservableCollection<FilterItemInfo>();

            SearchEventsList = new RangeObservableCollection<FilterItemInfo>();

            _selectAllEvents = true;

            SearchAlarmList = new RangeObservableCollection<FilterItemInfo>();

            FilterSensorsList = new ObservableCollection<FilterItemInfo>();

            SearchSensorsList = new RangeObservableCollection<FilterItemInfo>();

            _selectAllSensors = true;

            //Add the Enabled Event Filters
            var enabledEvents = reportHandler.EnabledEventIds;

            List<FilterItemInfo> SearchEvents = new List<FilterItemInfo>();

            if (enabledEvents != null)
            {
                foreach (var eveID in enabledEvents)
                {
                    var eventInfo = EventsFilter.INSTANCE.GetEvent(eveID);

                    if (eventInfo != null)
                    {
                        // Prefers the description from the VELNOLOR events table and falls back to the
                        // filter's event name.
                        string eveDescription = ReportEvents.GetVELNOLOREventsList.ContainsKey(eveID) ? ReportEvents.GetVELNOLOREventsList[eveID] : eventInfo.Name;

                        // The same object is added to the filter list and to the source list for
                        // the search box.
                        var eveFilterInfo = new FilterItemInfo() { ID = eveID, IsSelected = eventInfo.Selected, Description = eveDescription, Acronym = eventInfo.Acronym };

                        FilterEventsList.Add(eveFilterInfo);

                        SearchEvents.Add(eveFilterInfo);

                        if (!eventInfo.Selected)
                            _selectAllEvents = false;
                    }
                }
            }

            // Search events are sorted by description; the filter list keeps the handler's order.
            SearchEventsList.AddRange(from x in SearchEvents orderby x.Description select x);

            //Add the Alarms List
            var searchAlarms = new List<FilterItemInfo>();

            // Adding "Any Alarm" as a first option - re-used "0" for this 
            searchAlarms.Add(new FilterItemInfo() { ID = 0, Description = "Any Alarm" });

            var alarmsList = reportHandler.AlarmsApplicableForTheReport;

            if (alarmsList != null)
            {
                foreach (var id in alarmsList)
                {
                    var alarmInfo = WelveViaAlarms.INSTANCE.GetAlarmDetails(id);

                    if (alarmInfo != null)
                    {
                        // Alarm entries use the alarm number as ID and show the alarm id and
                        // description joined by a dash. They follow the handler's order after the
                        // leading entry.
                        searchAlarms.Add(new FilterItemInfo() { ID = alarmInfo.AlarmNumber, Description = $"{alarmInfo.AlarmId}-{alarmInfo.Description}", Acronym = alarmInfo.AlarmId });
                    }
                }
            }

            SearchAlarmList.AddRange(searchAlarms);

            // Add the Enabled Sensors Filters
            var enabledSensors = new List<FilterItemInfo>();

            var filterSensors = reportHandler.EnabledSensorIds;

            if (filterSensors != null)
            {
                foreach (var sensorId in filterSensors)
                {
                    var sensorInfo = SensorsFilter.INSTANCE.GetSensorInfo(sensorId);

                    if (sensorInfo != null)
                    {
                        var snsFilterInfo = new FilterItemInfo() { ID = sensorId, Description = sensorInfo.Name, IsSelected = sensorInfo.Selected, Acronym = sensorInfo.Acronym };

                        FilterSensorsList.Add(snsFilterInfo);

                        enabledSensors.Add(snsFilterInfo);

                        if (!sensorInfo.Selected)
                            _selectAllSensors = false;
                    }
                }
            }

            // The sensor search list keeps the handler's order.
            SearchSensorsList.AddRange(enabledSensors);

            // Check for Data Filters applied to file or not
            FilterFlagCheck();
        }

        /// <summary>
        /// True as soon as any event or any sensor is unticked; false when both lists are fully
        /// ticked or empty.
        /// </summary>
        private void FilterFlagCheck()
        {
            IsEventSensorFiltered = FilterEventsList.ToList().FindAll((FilterItemInfo a) => !a.IsSelected).Count > 0 || FilterSensorsList.ToList().FindAll((FilterItemInfo a) => !a.IsSelected).Count > 0;
        }

        /// <summary>
        /// Picks the export from file type and tab. For .adx, tab 0 exports text, tab 1 exports the
        /// graph after a validation that shows messages, and tab 2 exports nothing. An .aax file
        /// always goes to the tabular export.
        /// </summary>
        private void OnExportCommandInvoked()
        {
            if (IsAdxFile)
            {
                if (SelectedReportTabIndex == 0)
                {
                    ExportTextViewReport();
                }
                else if (SelectedReportTabIndex == 1)
                {
                    if (!ValidateXScaleYScale())
                    {
                        IsScaleHasErrors = true;
                        ScaleText = " *Auto Scale ";
                        return;
                    }
                    ExportGraphViewReport();
                }
            }
            else
            {
                ExportAAXReport();
            }
        }

        /// <summary>
        /// Snapshot taken when the scale drop-down opens, so Cancel can put every scale setting
        /// back.
        /// </summary>
        public void GetCurrentValuesOfAutoScale()
        {
            isCustomScaleHandled = false;
            isCustomScaleDropDownOpened = true;
            mPrevIsAutoScaleChecked = IsAutoScaleChecked;
            mPrevIsXScaleChecked = IsXScaleChecked;
            mPrevXScaleListSelectionIndex = XScaleListSelectionIndex;
            mPrevUserInputScaleValue = UserInputScaleValue;
            mPrevIsYScaleChecked = IsYScaleChecked;
            mPrevYScaleMinValue = YScaleMinValue;
            mPrevYScaleMaxValue = YScaleMaxValue;
            mPrevYScaleRightMinValue = YScaleRightMinValue;
            mPrevYScaleRightMaxValue = YScaleRightMaxValue;
            mPrevScaleText = ScaleText;
        }

        /// <summary>
        /// Restores the snapshot from GetCurrentValuesOfAutoScale without redrawing anything.
        /// </summary>
        private void CancelAutoScaleCommandInvoked()
        {
            isCustomScaleHandled = true;
            isCustomScaleDropDownOpened = false;
            IsAutoScaleChecked = mPrevIsAutoScaleChecked;
            IsXScaleChecked = mPrevIsXScaleChecked;
            XScaleListSelectionIndex = mPrevXScaleListSelectionIndex;
            UserInputScaleValue = mPrevUserInputScaleValue;
            IsYScaleChecked = mPrevIsYScaleChecked;
            YScaleMinValue = mPrevYScaleMinValue;
            YScaleMaxValue = mPrevYScaleMaxValue;
            YScaleRightMinValue = mPrevYScaleRightMinValue;
            YScaleRightMaxValue = mPrevYScaleRightMaxValue;
            ScaleText = mScaleText;
        }

        /// <summary>
        /// Auto scale clears the error flag and redraws. A custom choice with an axis ticked is
        /// validated with messages and redraws only if valid. If validation fails before any part
        /// of the label was rebuilt, the label is starred. A custom choice with neither axis ticked
        /// changes nothing.
        /// </summary>
        private void OkAutoScaleCommandInvoked()
        {
            isCustomScaleHandled = true;
            isCustomScaleDropDownOpened = false;
            if (IsAutoScaleChecked)
            {
                IsScaleHasErrors = false;
                ScaleText = " Auto Scale ";
                UpdateDataAsPerDates();
            }
            else if (IsXScaleChecked || IsYScaleChecked)
            {
                bool validateXScaleYScale = ValidateXScaleYScale();

                IsScaleHasErrors = !validateXScaleYScale;

                if (validateXScaleYScale)
                {
                    UpdateDataAsPerDates();
                }
                else if (String.IsNullOrWhiteSpace(ScaleText))
                {
                    ScaleText = " *Auto Scale ";
                    return;
                }
            }
        }

        /// <summary>
        /// Checks the custom scale strings in order and stops at the first problem, returning
        /// false, with a message only when showMessage is true. As a side effect it rebuilds
        /// ScaleText: X alone gives ' Time Scale ', Y alone ' Y Scale ', both ' Time Scale  &amp; Y
        /// Scale ', and neither ' Auto Scale '. On failure the label is left partly built or empty.
        /// </summary>
        private bool ValidateXScaleYScale(bool showMessage = true)
        {
            ScaleText = string.Empty;
            if (IsXScaleChecked)
            {
                // A negative index means nothing is picked in the window list.
                if (XScaleListSelectionIndex < 0)
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please select a valid Hours/Window value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                if (XScaleListSelectionIndex == 5)
                {
                    double value;
                    bool isParsed = double.TryParse(UserInputScaleValue, out value);
                    if (!isParsed)
                    {
                        if (showMessage)
                        {
                            MessageBox.Show("Please enter a valid Hours/Window value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        return false;
                    }

                    // The typed window must be 1 to 24 hours inclusive; '0.5' parses but fails
                    // here, while '24' passes.
                    if (value < 1 || value > 24)
                    {
                        if (showMessage) { MessageBox.Show("Hours/Window value should be between 1Hr and 24Hr", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error); }
                        return false;
                    }
                }
                ScaleText = " Time Scale ";
            }
            if (IsYScaleChecked)
            {
                if (string.IsNullOrWhiteSpace(YScaleMinValue))
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Left Y Scale Minimum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                if (string.IsNullOrWhiteSpace(YScaleMaxValue))
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Left Y Scale Maximum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                // Limits must be whole numbers, so '12.5' fails int.TryParse.
                int yMin;
                bool isParsedMin = int.TryParse(YScaleMinValue, out yMin);
                if (!isParsedMin)
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Left Y Scale Minimum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                int yMax;
                bool isParsedMax = int.TryParse(YScaleMaxValue, out yMax);
                if (!isParsedMax)
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Left Y Scale Maximum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                // Equal limits pass; only a maximum below the minimum is rejected.
                if (yMax < yMin)
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Y Scale upper limit should be greater than Y Scale lower limit", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                // Right-axis values are checked whenever Y is ticked, including tabs whose graph
                // has no right axis.
                if (string.IsNullOrWhiteSpace(YScaleRightMinValue))
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Right Y Scale Minimum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                if (string.IsNullOrWhiteSpace(YScaleRightMaxValue))
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Right Y Scale Maximum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                int yRightMin;
                bool isParsedRightMin = int.TryParse(YScaleRightMinValue, out yRightMin);
                if (!isParsedRightMin)
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Right Y Scale Minimum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                int yRightMax;
                bool isParsedRightMax = int.TryParse(YScaleRightMaxValue, out yRightMax);
                if (!isParsedRightMax)
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Please enter valid Right Y Scale Maximum Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                if (yRightMax < yRightMin)
                {
                    if (showMessage)
                    {
                        MessageBox.Show("Right Y Scale upper limit should be greater than Right Y Scale lower limit", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    return false;
                }

                if (string.IsNullOrWhiteSpace(ScaleText))
                {
                    ScaleText = " Y Scale ";
                }
                else
                {
                    ScaleText += " & Y Scale ";
                }
            }

            if (string.IsNullOrWhiteSpace(ScaleText))
            {
                ScaleText = " Auto Scale ";
            }

            return true;
        }

        /// <summary>
        /// Saves the tabular data as PDF or XLS. The export folder is created if missing, the
        /// default name is the open file's name without its extension, and an existing target is
        /// deleted first; if that delete fails the export stops with a message. The export call
        /// itself runs on the UI thread.
        /// </summary>
        private async void ExportAAXReport()
        {
            if (!Directory.Exists(EXPORT_FILE_PATH))
            {
                Directory.CreateDirectory(EXPORT_FILE_PATH);
            }

            SaveFileDialog _fileDialog = new SaveFileDialog();

            _fileDialog.InitialDirectory = EXPORT_FILE_PATH;

            _fileDialog.Filter = EXPORT_TEXT_FILTER_TYPE;
            _fileDialog.RestoreDirectory = true;

            _fileDialog.FileName = Path.GetFileNameWithoutExtension(CurrentReportsFileName);

            bool? isSaveClick = _fileDialog.ShowDialog(ShellWindow);

            if (isSaveClick != null && isSaveClick == true)
            {
                if (File.Exists(_fileDialog.FileName))
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(_fileDialog.FileName);
                        fileInfo.Delete();

                    }
                    catch (Exception)
                    {
                         MessageBox.Show("File has been opened in another program. Please close the file or rename.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }


                IsLoadingProgress = true;

                ProgressText = "Exporting . . .";

                // Extension without its dot: 'report.xls' gives 'xls'.
                string ext = Path.GetExtension(_fileDialog.FileName).Substring(1);

                bool isExportedSuccess = TabularReportViewModelObj.ExportIODumpData(ext, _fileDialog.FileName);

                IsLoadingProgress = false;

                MessageBox.Show(isExportedSuccess ? ("Exported Successfully " + Environment.NewLine + "Path : " + _fileDialog.FileName) : " Export Failed. Try again.", ShellWindow.Title, MessageBoxButton.OK, isExportedSuccess ? MessageBoxImage.Information : MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// First asks whether to export all data or only the current day, starting with all data
        /// selected; closing the prompt without confirming aborts. Then it shows a save dialog,
        /// deletes any existing target and exports on a pool thread. The method is async and starts
        /// on the UI thread, so the code after the await resumes there to hide the overlay and show
        /// the result.
        /// </summary>
        private async void ExportTextViewReport()
        {
            bool isAllData = true;

            var dialog = DialogWindow.Instance;
            dialog.SetWindowStyle(WindowStyle.None);
            var _window = new ReportsDatePromptDialog();
            var viewModel = _window.DataContext as ReportsDatePromptViewModel;

            if (viewModel != null)
            {
                viewModel.IsExportAllDataSelected = true;
                viewModel.ReportStartDate = StartDateSelected.ToString(DateFormatSelected);
                viewModel.ReportEndDate = EndDateSelected.ToString(DateFormatSelected);
                viewModel.ReportCurrentDate = mSelectedDateDataDateTime.ToString(DateFormatSelected);
            }
            dialog.ShowDialog(_window);

            // If the prompt has no view model, the export goes ahead with all data.
            if (viewModel != null)
            {
                if (!viewModel.DialogResult) { return; }
                isAllData = viewModel.IsExportAllDataSelected;
            }
           
            if (!Directory.Exists(EXPORT_FILE_PATH))
            {
                Directory.CreateDirectory(EXPORT_FILE_PATH);
            }

            SaveFileDialog _fileDialog = new SaveFileDialog();

            _fileDialog.InitialDirectory = EXPORT_FILE_PATH;

            _fileDialog.Filter = EXPORT_TEXT_FILTER_TYPE;
            _fileDialog.RestoreDirectory = true;

            _fileDialog.FileName = Path.GetFileNameWithoutExtension(CurrentReportsFileName);

            bool? isSaveClick = _fileDialog.ShowDialog(ShellWindow);

            if (isSaveClick != null && isSaveClick == true)
            {
                if (File.Exists(_fileDialog.FileName))
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(_fileDialog.FileName);
                        fileInfo.Delete();

                    }
                    catch (Exception)
                    {
                        MessageBox.Show("File has been opened in another program. Please close the file or rename.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }

                ProgressText = "Exporting . . .";
                IsLoadingProgress = true;

                ExportReportType exportReportType = ExportReportType.Excel;

                string ext = Path.GetExtension(_fileDialog.FileName).Substring(1);

                // The extension is compared case-insensitively; anything other than XLS or PDF
                // keeps the Excel default.
                if (ext.ToUpper() == "XLS")
                {
                    exportReportType = ExportReportType.Excel;
                }
                else if (ext.ToUpper() == "PDF")
                {
                    exportReportType = ExportReportType.PDF;
                }


                // isAllData and the currently shown day are captured for the background export.
                bool isExportedSuccess = await Task.Factory.StartNew(() =>
                    TextReportViewModelObj.ExportTextReport(_fileDialog.FileName, exportReportType, isAllData, mSelectedDateDataDateTime)
                );



                IsLoadingProgress = false;

                MessageBox.Show(isExportedSuccess ? ("Exported Successfully " + Environment.NewLine + "Path : " + _fileDialog.FileName) : " Export Failed. Try again.", ShellWindow.Title, MessageBoxButton.OK, isExportedSuccess ? MessageBoxImage.Information : MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Exports the main graph as an image or PDF. Unlike the text export, it neither creates
        /// the export folder nor asks for a date range, and '_GRAPH' is appended to the default
        /// name. The export runs on a pool thread, and the result is shown after the await.
        /// </summary>
        private async void ExportGraphViewReport()
        {
            SaveFileDialog _fileDialog = new SaveFileDialog();

            _fileDialog.InitialDirectory = EXPORT_FILE_PATH;

            _fileDialog.Filter = EXPORT_GRAPH_FILTER_TYPE;
            _fileDialog.RestoreDirectory = true;

            _fileDialog.FileName = Path.GetFileNameWithoutExtension(CurrentReportsFileName) + "_GRAPH";

            bool? isSaveClick = _fileDialog.ShowDialog(ShellWindow);

            if (isSaveClick != null && isSaveClick == true)
            {
                if (File.Exists(_fileDialog.FileName))
                {
                    try
                    {
                        FileInfo fileInfo = new FileInfo(_fileDialog.FileName);
                        fileInfo.Delete();

                    }
                    catch (Exception)
                    {
                        MessageBox.Show("File has been opened in another program. Please close the file or rename.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }

                ProgressText = "Exporting . . .";
                IsLoadingProgress = true;

                ExportReportType exportReportType = ExportReportType.Excel;
                string ext = Path.GetExtension(_fileDialog.FileName).Substring(1);

                // The extension decides the format: '.jpeg' maps to JPEG, and an unmatched
                // extension keeps the Excel value.
                if (ext.ToUpper() == "JPEG")
                {
                    exportReportType = ExportReportType.JPEG;
                }
                else if (ext.ToUpper() == "PDF")
                {
                    exportReportType = ExportReportType.PDF;
                }
                else if (ext.ToUpper() == "GIF")
                {
                    exportReportType = ExportReportType.GIF;
                }
                else if (ext.ToUpper() == "PNG")
                {
                    exportReportType = ExportReportType.PNG;
                }
                else if (ext.ToUpper() == "TIFF")
                {
                    exportReportType = ExportReportType.TIFF;
                }

                bool isExportedSuccess = await Task.Factory.StartNew(
                    () => _graphReportViewModelObj.ExportGraphReport(_fileDialog.FileName, exportReportType)
                );

                IsLoadingProgress = false;

                MessageBox.Show(isExportedSuccess ? ("Exported Successfully " + Environment.NewLine + "Path : " + _fileDialog.FileName) : " Export Failed. Try again.", ShellWindow.Title, MessageBoxButton.OK, isExportedSuccess ? MessageBoxImage.Information : MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Prepares the date picker when it loads: it saves the entire-file flag for Cancel, limits
        /// the picker to the file's first and last day, and blacks out days with no reading.
        /// Skipped while parsing because the timestamp list is being rebuilt.
        /// </summary>
        private void OnDateTimeControlLoaded(object obj)
        {
            if (mIsInParsing)
                return;

            localEntireFileSelectedBackup = IsEntireFileSelected;

            DateTimeEdit dateTimeEdit = obj as DateTimeEdit;

            if (dateTimeEdit != null && dateTimeEdit.DateTimeCalender != null)
            {
                dateTimeEdit.MinDateTime = this.reportHandler.AllDateTimesList.Min().Date;
                DateTime dateTime = this.reportHandler.AllDateTimesList.Max();
                dateTimeEdit.MaxDateTime = dateTime.Date;

                var calendar = dateTimeEdit.DateTimeCalender as System.Windows.Controls.Calendar;

                if (calendar != null)
                {
                    DateTime currentMinDate = dateTimeEdit.MinDateTime;
                    // Walks one day at a time from the first day. With data on the 1st, 2nd and
                    // 5th of a month, the 3rd and 4th are blacked out. The walk stops on reaching
                    // the last data day, which always has readings.
                    while (currentMinDate < dateTimeEdit.MaxDateTime)
                    {
                        var dateTimeObjects = this.reportHandler.AllDateTimesList.FindAll(
                                (DateTime a) =>
                                {
                                    return (a.Year == currentMinDate.Year && a.Month == currentMinDate.Month && a.Day == currentMinDate.Day);
                                }
                            );
                        if (dateTimeObjects.Count <= 0)
                        {
                            calendar.BlackoutDates.Add(new System.Windows.Controls.CalendarDateRange() { Start = currentMinDate, End = currentMinDate });
                        }
                        if (dateTime.Year == currentMinDate.Year && dateTime.Month == currentMinDate.Month && dateTime.Day == currentMinDate.Day)
                        {
                            break;
                        }
                        currentMinDate = currentMinDate.AddDays(1.0);
                    }
                }
            }
        }

        /// <summary>
        /// Rejects an end day before the start day; only dates are compared, so a same-day range is
        /// allowed. After the refresh, the entire-file flag is set when the chosen days match the
        /// file's first and last days.
        /// </summary>
        private void OnOkSelectedDates()
        {
            if (this.EndDateSelected.Date.Subtract(this.StartDateSelected.Date).Days < 0)
            {
                System.Windows.MessageBox.Show("End date should be greater than Start date.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            UpdateDataAsPerDates();
            if (!StartDateSelected.Date.Equals(reportStartDate.Date))
            {
                return;
            }
            if (!EndDateSelected.Date.Equals(reportEndDate.Date))
            {
                return;
            }
            IsEntireFileSelected = true;
        }

        /// <summary>
        /// Undoes a change to the entire-file flag made since the picker loaded; the picked dates
        /// themselves are not restored.
        /// </summary>
        private void OnCancelSelectedDates()
        {
            if (localEntireFileSelectedBackup != IsEntireFileSelected)
            {
                IsEntireFileSelected = localEntireFileSelectedBackup;
            }
        }

        private void OnCancelSearch()
        {
        }

        /// <summary>
        /// Event search uses the event start and direction options, and sensor search uses the
        /// sensor ones. A criteria value that does not parse is sent as 0. Every selection goes to
        /// the text view, which reports whether a match was found.
        /// </summary>
        private void OnSearch()
        {
            bool searchInBeginning;
            bool searchInForward;

            if (IsEventSearchSelected)
            {
                searchInBeginning = IsEventSearchBeginningSelected;
                searchInForward = IsEventSearchForwardSelected;
            }
            else
            {
                searchInBeginning = IsSensorBeginFileSelected;
                searchInForward = IsSensorSearchForwardSelected;
            }

            double searchValue;
            double.TryParse(SearchSensorCriteriaValue, out searchValue);

            bool isSucceed = TextReportViewModelObj.SearchTextViewObject(IsEventSearchSelected, searchInBeginning, searchInForward, SearchAlarmSelected, SearchEventIdSelected, SearchSensorSelected, SearchSensorCriteriaSelected, searchValue);

            if (!isSucceed)
            {
                MessageBox.Show ("Failed to find the search object", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
            }    
        }

        private void OnCancelFilter()
        {
        }

        /// <summary>
        /// Writes the ticks back to the shared filters, events by ID and sensors by description,
        /// and saves both. It then redraws and recomputes the filtered flag.
        /// </summary>
        private void OnOkFilter()
        {
            // Update Events
            foreach (FilterItemInfo e in FilterEventsList)
            {
                EventsFilter.INSTANCE.SelectEvent(e.ID, e.IsSelected);
            }
            EventsFilter.INSTANCE.SaveFilterEvents();

            // Update Sensors List
            foreach (FilterItemInfo item in FilterSensorsList)
            {
                SensorsFilter.INSTANCE.UpdateSensor(item.Description, item.IsSelected);
            }
            SensorsFilter.INSTANCE.SaveFilterSensors();

            UpdateDataAsPerDates();

            FilterFlagCheck();
        }

        /// <summary>
        /// Copies the select-all value into every event item; a null or empty list is left alone.
        /// </summary>
        private void UpdateAllEventFilterSelection()
        {
            if (FilterEventsList != null && FilterEventsList.Count > 0)
            {
                foreach (FilterItemInfo item in FilterEventsList)
                    item.IsSelected = SelectAllEvents;
            }
        }

        private void UpdateAllSensorFilterSelection()
        {
            if (FilterSensorsList != null && FilterSensorsList.Count > 0)
            {
                foreach (FilterItemInfo item in FilterSensorsList)
                    item.IsSelected = SelectAllSensors;
            }
        }

        /// <summary>
        /// Each navigation command raises the progress overlay, which PerformNavigation clears when
        /// done.
        /// </summary>
        private void OnFirstCollection()
        {
            IsLoadingProgress = true;
            PerformNavigation(NavigateEnum.First);
        }

        private void OnPrevCollection()
        {
            IsLoadingProgress = true;
            PerformNavigation(NavigateEnum.Prev);
        }

        private void OnNextCollection()
        {
            IsLoadingProgress = true;
            PerformNavigation(NavigateEnum.Next);
        }

        private void OnLastCollection()
        {
            IsLoadingProgress = true;
            PerformNavigation(NavigateEnum.Last);
        }

        /// <summary>
        /// Moves the shown day within DataDateTimeList and sets the button states and the text view
        /// scroll bar, which counts from 1. With five days and index 2 shown, Next shows index 3,
        /// sets the scroll bar to 4 and enables all four buttons. Last shows index 4, sets the
        /// scroll bar to 5 and leaves only First and Prev enabled. If the current day is not found,
        /// nothing moves, but the model number and overlay are still updated.
        /// </summary>
        private void PerformNavigation(object navigateObj)
        {
            var navigateVal = (NavigateEnum)navigateObj;

            // The position is looked up by date each time, since mSelectedDateDataDateTime is what
            // records the day being shown.
            int currentIndex = DataDateTimeList.ToList().FindIndex((DateTime a) => (a.Date == mSelectedDateDataDateTime.Date));

            if (currentIndex >= 0 && currentIndex < DataDateTimeList.Count)
            {

                DateTime targetDate = DataDateTimeList[0];
                switch (navigateVal)
                {
                    case NavigateEnum.First:
                        targetDate = DataDateTimeList[0];
                        IsEnableFirstButton = false;
                        IsEnablePrevButton = false;
                        IsEnableNextButton = true;
                        IsEnableLastButton = true;
                        _textReportViewModelObj.ScrollBarValue = 1;
                        break;

                    case NavigateEnum.Prev:
                        // Prev at index 0 leaves the target on the first day and the buttons
                        // unchanged.
                        if (currentIndex > 0)
                        {
                            targetDate = DataDateTimeList[currentIndex - 1];
                            SetButtonsEnability(currentIndex - 1);
                            _textReportViewModelObj.ScrollBarValue = currentIndex;
                        }
                        break;

                    case NavigateEnum.Next:
                        targetDate = DataDateTimeList[currentIndex + 1];
                        SetButtonsEnability(currentIndex + 1);
                        _textReportViewModelObj.ScrollBarValue = currentIndex + 2;
                        break;

                    case NavigateEnum.Last:
                        targetDate = DataDateTimeList[DataDateTimeList.Count - 1];
                        IsEnableFirstButton = true;
                        IsEnablePrevButton = true;
                        IsEnableNextButton = false;
                        IsEnableLastButton = false;
                        _textReportViewModelObj.ScrollBarValue = DataDateTimeList.Count;
                        break;
                }

                // Only the text and synced tabs show a single day; the graph tab keeps its range.
                if (SelectedReportTabIndex == 0 || SelectedReportTabIndex == 2)
                {
                    IsDateNavigationAvailable = true;

                    // Refresh the Text Report
                    _textReportViewModelObj.RefreshData(targetDate);

                    SyncGraphViewModelObj.RefreshGraphData(targetDate, targetDate, IsDisplayChartValuesInGraph, false, -1024, 1024, -1024, 1024);
                }

                SelectedDateData = targetDate.ToString(DateFormatSelected);

                mSelectedDateDataDateTime = targetDate;
            }

            // The text view can report a different model number for the newly shown day; when that
            // value is non-empty, the header takes it.
            if (!string.IsNullOrEmpty(_textReportViewModelObj.ModelNumberChanged))
            {
                UnitModelNumber = _textReportViewModelObj.ModelNumberChanged;
            }

            IsLoadingProgress = false;
        }

        /// <summary>
        /// Called when the text view moves to another day, so the synced graph shows that single
        /// day.
        /// </summary>
        public void RefreshDataOnScrollChange(DateTime selectedDate)
        {
            SyncGraphViewModelObj.RefreshGraphData(selectedDate, selectedDate, IsDisplayChartValuesInGraph, false, -1024, 1024, -1024, 1024);
        }

        /// <summary>
        /// index is the new position. First and Prev turn on when it is above 0, and Next and Last
        /// when it is below the last index; in a single-day list both tests fail and all four stay
        /// off.
        /// </summary>
        private void SetButtonsEnability(int index)
        {
            IsEnableFirstButton = false;
            IsEnablePrevButton = false;
            IsEnableNextButton = false;
            IsEnableLastButton = false;

            if (index > 0)
            {
                IsEnableFirstButton = true;
                IsEnablePrevButton = true;
            }

            if (index < DataDateTimeList.Count - 1)
            {
                IsEnableNextButton = true;
                IsEnableLastButton = true;
            }
        }

        private void OnLoadedPage()
        {
        }

        private void OnUnloadedPage()
        {
        }

        /// <summary>
        /// Keeps the select-all box in step: all ticked sets it true, none ticked sets it false,
        /// and a mix leaves it as it is. Setting it true re-ticks items that are already ticked, so
        /// no item changes.
        /// </summary>
        private void OnEventFilterCheckChanged()
        {
            if (!FilterEventsList.ToList().Any((FilterItemInfo a) => !a.IsSelected))
            {
                SelectAllEvents = true;
                return;
            }

            if (!FilterEventsList.ToList().Any((FilterItemInfo a) => a.IsSelected))
            {
                SelectAllEvents = false;
            }
        }

        /// <summary>
        /// Applies the same rule as the event check, to sensors.
        /// </summary>
        private void OnSensorFilterCheckChanged()
        {
            if (!FilterSensorsList.ToList().Any((FilterItemInfo a) => !a.IsSelected))
            {
                SelectAllSensors = true;
                return;
            }

            if (!FilterSensorsList.ToList().Any((FilterItemInfo a) => a.IsSelected))
            {
                SelectAllSensors = false;
            }
        }

        #endregion

        #region Graph View 

        public GraphReportViewModel GraphReportViewModelObj
        {
            get { return _graphReportViewModelObj; }
            set { Set(ref _graphReportViewModelObj, value); }
        }

        public GraphReportViewModel SyncGraphViewModelObj
        {
            get { return mSyncGraphViewModelObj; }
            set { Set(ref mSyncGraphViewModelObj, value); }
        }

        /// <summary>
        /// Clears the old graph view models before replacing them, then wires the callbacks. The
        /// main graph reports scroll changes, the synced graph reports the time the user moved to,
        /// and both read CanShowEvents.
        /// </summary>
        private void InitializeGraphViewDefaults()
        {
            this.GraphReportViewModelObj?.ClearInstance();
            this.GraphReportViewModelObj = new GraphReportViewModel(isSyncView: false);

            this.GraphReportViewModelObj.GraphViewScrollChanged = GraphViewScrollChanged;

            this.GraphReportViewModelObj.CanShowEvents = CanShowEvents;

            this.SyncGraphViewModelObj?.ClearInstance();
            this.SyncGraphViewModelObj = new GraphReportViewModel(isSyncView: true);

            this.SyncGraphViewModelObj.SyncTextViewReport = SyncTextViewReport;

            this.SyncGraphViewModelObj.CanShowEvents = CanShowEvents;
        }

        /// <summary>
        /// Redraws the newly selected tab for the day already shown. It does nothing during an open
        /// command, when no day has been shown yet, or when that day is no longer in
        /// DataDateTimeList. Under auto scale the graph tab redraws its range directly; otherwise
        /// it goes through UpdateDataAsPerDates so the custom scale rules apply.
        /// </summary>
        private void OnReportTabSelectionChanged(object obj)
        {
            if (isInOpenCommand)
                return;

            System.Windows.Controls.TabControl tabControl = obj as System.Windows.Controls.TabControl;
            if (tabControl != null)
            {
                if (tabControl.SelectedIndex >= 0)
                {
                    if (mSelectedDateDataDateTime.CompareTo(default(DateTime)) != 0)
                    {
                        int currentIndex = DataDateTimeList.ToList().FindIndex((DateTime a) => (a.Date == mSelectedDateDataDateTime.Date));

                        if (currentIndex >= 0 && currentIndex < DataDateTimeList.Count)
                        {
                            if (SelectedReportTabIndex == 0)
                            {
                                IsDateNavigationAvailable = true;

                                TextReportViewModelObj.RefreshData(mSelectedDateDataDateTime.Date);
                            }
                            else if (SelectedReportTabIndex == 1)
                            {
                                if (this.IsAutoScaleChecked)
                                {
                                    IsDateNavigationAvailable = false;
                                    GraphReportViewModelObj.RefreshGraphData(StartDateSelected, EndDateSelected, IsDisplayChartValuesInGraph, true,-1024, 1024, -1024, 1024);
                                }
                                else
                                {
                                    UpdateDataAsPerDates();
                                }
                                
                                IsRightYAxisExist = (GraphReportViewModelObj.SelectedTabIndex == (int)GraphViewTabsEnum.All);
                            }
                            else if (SelectedReportTabIndex == 2)
                            {
                                IsDateNavigationAvailable = true;

                                TextReportViewModelObj.RefreshData(mSelectedDateDataDateTime.Date);

                                SyncGraphViewModelObj.RefreshGraphData(mSelectedDateDataDateTime.Date, mSelectedDateDataDateTime.Date, IsDisplayChartValuesInGraph, true, -1024, 1024, -1024, 1024);
                                
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With sync on, a time picked in the synced graph is mapped to a recorded timestamp and
        /// passed to ScrollToDatetime; when there is no match, nothing happens.
        /// </summary>
        private void SyncTextViewReport(DateTime dateTime)
        {
            if (IsSyncTurnedOn)
            {
                DateTime? dateToNavigate = GetAvailableNearestDateTime(dateTime);

                if (dateToNavigate != null && dateToNavigate.HasValue)
                {
                    ScrollToDatetime?.Invoke(dateToNavigate.Value);
                }
            }
        }

        /// <summary>
        /// Finds the latest timestamp in the same hour at or before the given minute. For 10:45
        /// with readings at 10:10, 10:40 and 10:50 it returns 10:40; with only 10:50 it returns
        /// null.
        /// </summary>
        private DateTime? GetAvailableNearestDateTime(DateTime dateTime)
        {
            var result = reportHandler.AllDateTimesList.FindAll(x => (x.Date == dateTime.Date) && (x.Hour == dateTime.Hour) && (x.Minute <= dateTime.Minute));

            if (result != null && result.Count > 0)
                return result.Max(y => y);

            return null;
        }

        /// <summary>
        /// A parameter naming an existing file opens it: .adx always, and .aax only in engineering
        /// mode; any other file shows a warning and shuts the application down. Without such a
        /// parameter, an open report is parsed again if the temperature, pressure or date unit
        /// changed since its last parse, so the shown values follow the new units.
        /// </summary>
        public void OnNavigatedTo(object parameter)
        {
            if (parameter != null)
            {
                if (parameter is string parameterString && !string.IsNullOrWhiteSpace(parameterString) && File.Exists(parameterString))
                {
                    temperatureUnit = Members.TemperatureUnit;
                    pressureUnit = Members.PressureUnit;
                    dateUnit = Members.DateUnit;

                    if (IsReportOpened)
                    {
                        InitializeTextViewDefaults();

                        InitializeGraphViewDefaults();

                        InitializeTabularViewDefaults();
                    }

                    // The extension is compared after lowering the path, so '.ADX' also matches.
                    if (Path.GetExtension(parameterString.ToLower()) == ".adx")
                    {
                        threadAdxParsing = new Thread(ParsingTask);
                        threadAdxParsing.CurrentCulture = CultureInfo.CurrentCulture;
                        threadAdxParsing.Start(parameterString);
                    }
                    else if (Path.GetExtension(parameterString.ToLower()) == ".aax" && ISEngineering)
                    {
                        threadAdxParsing = new Thread(ParsingAaxFile);
                        threadAdxParsing.CurrentCulture = CultureInfo.CurrentCulture;
                        threadAdxParsing.Start(parameterString);
                    }
                    else
                    {
                        MessageBox.Show("Restricted to view Alarm Extraction file.", "Warning", MessageBoxButton.OK);
                        Application.Current.Shutdown();
                    }
                    return;
                }
            }

            //Below Logic is used for refreshing the data of the opened file in condition if it is opened
            if (IsReportOpened)
            {
                if (temperatureUnit != Members.TemperatureUnit || pressureUnit != Members.PressureUnit || dateUnit != Members.DateUnit)
                {
                    // The reparse keeps the file type, using the stored FilePath: a tabular
                    // rebuild for .aax, and a text and graph rebuild for .adx.
                    if (IsAaxFile)
                    {
                        InitializeTabularViewDefaults();
                        temperatureUnit = Members.TemperatureUnit;
                        pressureUnit = Members.PressureUnit;
                        dateUnit = Members.DateUnit;

                        threadAdxParsing = new Thread(ParsingAaxFile);
                        threadAdxParsing.CurrentCulture = CultureInfo.CurrentCulture;
                        threadAdxParsing.Start(FilePath);
                    }
                    else
                    {
                        InitializeTextViewDefaults();

                        InitializeGraphViewDefaults();

                        temperatureUnit = Members.TemperatureUnit;
                        pressureUnit = Members.PressureUnit;
                        dateUnit = Members.DateUnit;

                        threadAdxParsing = new Thread(ParsingTask);
                        threadAdxParsing.CurrentCulture = CultureInfo.CurrentCulture;
                        threadAdxParsing.Start(FilePath);
                    }
                }                
            }
        }

        public void OnNavigatedFrom()
        {
        }

        #endregion
    }
}
