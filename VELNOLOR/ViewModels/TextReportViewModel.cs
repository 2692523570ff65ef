/*
 * Backs a tabbed text report that shows parsed records one day at a time, steps the selection
 * through matching rows, and exports rows to Excel or PDF. RefreshData picks a loader by tab; each
 * filters the handler's records to a window from the chosen date-time to that date's last recorded
 * time, applies the shared sensor and event filters, and refills a bound collection or builds a
 * DataView. SearchTextViewObject keeps its cursor in searchIndex between calls. SetReportHandler
 * must run before loading or exporting, and InitializeScrollObjects before ScrollChanged, which
 * maps a one-based position onto the dates and sets the parent's buttons.
 */
namespace VELNOLOR.ViewModels
{
    using VELNOLOR.Export;
    using VELNOLOR.Helpers;
    using VELNOLOR.Models.Filters;
    using VELNOLOR.Styles;
    using Syncfusion.Windows.Tools.Controls;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Renritia.VELNOLOR.Core.Reports;
    using Renritia.Common;
    using Renritia.Common.Reports;
    using Reports = Renritia.Common.Reports;

    /// <summary>
    /// Keeps the text report's state for one ReportsViewModel: the day shown, the chosen tab, the
    /// rows of each tab, the selection in each, and the cursor of the running search. Every public
    /// property stores its value through the base Set helper under its own name.
    /// </summary>
    public class TextReportViewModel : Observable
    {
        /// <summary>
        /// Compared against TextViewTabsEnum values cast to int throughout. RefreshData switches on
        /// this field directly, so a value that matches no tab loads nothing.
        /// </summary>
        private int _selectedTabIndex;
        private RangeObservableCollection<TextViewData> _sensorList;
        private RangeObservableCollection<TextViewData> _eventsList;
        private RangeObservableCollection<TextViewData> _sensorsAndEventsList;
        private DataView _sensorsAndEventsTabularList;
        /// <summary>
        /// Start of the day window. It stays at default(DateTime) until RefreshData first runs.
        /// RefreshData replaces it only when the calendar date changes, so a later call for the
        /// same date keeps the earlier time of day.
        /// </summary>
        private DateTime _currentDateTimeSelected;
        private TextViewData _sensorAndEventSelected;
        private TextViewData _eventSelected;
        private TextViewData _sensorSelected;
        /// <summary>
        /// Cleared by the SelectedTabIndex setter and set by OnTabSelectionChanged after it
        /// reloads. As a result a tab is reloaded once per change, however many selection events
        /// the control raises.
        /// </summary>
        private bool _refreshDone;
        /// <summary>
        /// Holds one entry per scroll position. Position n reads element n - 1, so the list must
        /// cover every value from ScrollBarMinimum to ScrollBarMaximum.
        /// </summary>
        private List<DateTime> allDatesAvailable;
        private int _scrollBarMinimum;
        private int _scrollBarMaximum;
        private int _scrollBarViewPortSize;
        private int _scrollBarValue;
        private string _modelNumber;

        /// <summary>
        /// Parent view model. The constructor hooks its ScrollToDatetime delegate, and
        /// ScrollChanged and RefreshData write its selected date, search mode and button state.
        /// </summary>
        private ReportsViewModel _reportsViewModel;

        /// <summary>
        /// Rebuilt on every load of the events tab and the sensors tab, then copied into EventsList
        /// and SensorList. Only the rows of the most recent load stay here.
        /// </summary>
        private List<TextViewData> tempEventsList;
        private List<TextViewData> tempSensorList;

        /// <summary>
        /// Source of all parsed records, date lists and file details, set through SetReportHandler.
        /// Only RefreshData checks it for null; every other path dereferences it directly.
        /// </summary>
        private ReportHandler mReportHandler;
        /// <summary>
        /// Raised by ClearSearchIndex and lowered by the next forward search once it has recomputed
        /// searchIndex from the current selection. Backward searches neither read nor clear it.
        /// </summary>
        private bool isResetSearchIndex;
        /// <summary>
        /// Position in the most recent filtered match list. Forward searches from the beginning
        /// treat it as the index of the next match to hand out. Relative and backward searches
        /// overwrite it from the current selection.
        /// </summary>
        private int searchIndex;
        /// <summary>
        /// Only the combined tab reads this. Switching between an event search and a sensor search
        /// there resets the cursor, because the two filtered lists differ. It starts true, so a
        /// first event search does not reset.
        /// </summary>
        private bool prevSearchedForEvent = true;

        /// <summary>
        /// The constructor points this at OpenCurrentConfiguration, so invoking it shows the
        /// configuration dialog for the current row.
        /// </summary>
        public Action ShowCurrentConfiguration;
        /// <summary>
        /// Assigned from outside this class. ScrollToDate forwards to it and does nothing while it
        /// is null.
        /// </summary>
        public Action<DateTime> SyncTextReportToDate;

        /// <summary>
        /// Besides storing the parent, the constructor routes the parent's ScrollToDatetime calls
        /// to ScrollToDate on this instance. Through that delegate the parent keeps a reference to
        /// this instance.
        /// </summary>
        public TextReportViewModel(ReportsViewModel reportsViewModel)
        {
            this._reportsViewModel = reportsViewModel;
            ShowCurrentConfiguration = new Action(OpenCurrentConfiguration);
            _reportsViewModel.ScrollToDatetime = new Action<DateTime>(ScrollToDate);
        }

        /// <summary>
        /// Must be called before RefreshData can load anything, and before any export or
        /// configuration lookup, because those read the handler's records and date lists.
        /// </summary>
        public void SetReportHandler(ReportHandler reportHandler)
        {
            this.mReportHandler = reportHandler;
        }



        /// <summary>
        /// Setting the same index again changes nothing. _refreshDone then stays true and the tab
        /// is not reloaded.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return this._selectedTabIndex; }
            set
            {
                if (this._selectedTabIndex != value)
                {
                    Set<int>(ref _selectedTabIndex, value, nameof(SelectedTabIndex));

                    _refreshDone = false;
                }
            }
        }

        public RangeObservableCollection<TextViewData> SensorList
        {
            get { return this._sensorList; }
            set
            {
                Set<RangeObservableCollection<TextViewData>>(ref _sensorList, value, nameof(SensorList));
            }
        }

        public RangeObservableCollection<TextViewData> EventsList
        {
            get { return this._eventsList; }
            set
            {
                Set<RangeObservableCollection<TextViewData>>(ref _eventsList, value, nameof(EventsList));
            }
        }

        public RangeObservableCollection<TextViewData> SensorsAndEventsList
        {
            get { return this._sensorsAndEventsList; }
            set
            {
                Set<RangeObservableCollection<TextViewData>>(ref _sensorsAndEventsList, value, nameof(SensorsAndEventsList));
            }
        }
        public DataView SensorsAndEventsTabularList
        {
            get { return this._sensorsAndEventsTabularList; }
            set
            {
                Set<DataView>(ref _sensorsAndEventsTabularList, value, nameof(SensorsAndEventsTabularList));
            }
        }
        public TextViewData SensorAndEventSelected
        {
            get { return this._sensorAndEventSelected; }
            set
            {
                Set<TextViewData>(ref _sensorAndEventSelected, value, nameof(SensorAndEventSelected));
            }
        }


        public TextViewData EventSelected
        {
            get { return this._eventSelected; }
            set
            {
                Set<TextViewData>(ref _eventSelected, value, nameof(EventSelected));
            }
        }

        public TextViewData SensorSelected
        {
            get { return this._sensorSelected; }
            set
            {
                Set<TextViewData>(ref _sensorSelected, value, nameof(SensorSelected));
            }
        }



        /// <summary>
        /// Each read builds a new RelayCommand over OnTabSelectionChanged. The command expects the
        /// TabControl as its parameter.
        /// </summary>
        public ICommand TabSelectionChangedCommand
        {
            get { return new RelayCommand<object>(this.OnTabSelectionChanged); }
        }

        public int ScrollBarMinimum
        {
            get { return this._scrollBarMinimum; }
            set { Set<int>(ref _scrollBarMinimum, value, nameof(ScrollBarMinimum)); }
        }

        public int ScrollBarMaximum
        {
            get { return this._scrollBarMaximum; }
            set { Set<int>(ref _scrollBarMaximum, value, nameof(ScrollBarMaximum)); }
        }

        public int ScrollBarViewPortSize
        {
            get { return this._scrollBarViewPortSize; }
            set { Set<int>(ref _scrollBarViewPortSize, value, nameof(ScrollBarViewPortSize)); }
        }

        public int ScrollBarValue
        {
            get { return this._scrollBarValue; }
            set { Set<int>(ref _scrollBarValue, value, nameof(ScrollBarValue)); }
        }

        /// <summary>
        /// Holds the model number for the day shown. RefreshData writes only a non-empty value, so
        /// a day with no model number record keeps the number found for an earlier day.
        /// </summary>
        public string ModelNumberChanged
        {
            get { return this._modelNumber; }
            set { Set<string>(ref _modelNumber, value, nameof(ModelNumberChanged)); }
        }

        /// <summary>
        /// Date pattern used for Excel sheet names and the configuration dialog title. American
        /// date units put the month first; any other unit puts the day first. Both patterns use
        /// dashes.
        /// </summary>
        private string ExcelDateFormatSelected
        {
            get
            {
                if (Members.DateUnit == Renritia.Common.Enumerations.Date.American)
                {
                    return "MM-dd-yyyy";
                }
                return "dd-MM-yyyy";
            }
        }

        /// <summary>
        /// Only sets a flag. The cursor is recomputed on the next forward search: it starts just
        /// after the current selection when that selection is a match, and at the first match
        /// otherwise.
        /// </summary>
        public void ClearSearchIndex()
        {
            isResetSearchIndex = true;
        }

        /// <summary>
        /// Moves the current tab's selection to the next or previous matching row and returns true.
        /// When no match lies in that direction it returns false and leaves the selection alone.
        /// The tabular tab and any other index produce no match list, so they always return false.
        /// With isFromBegining the search steps through matches using the stored cursor; otherwise
        /// it starts from the current selection.
        /// </summary>
        public bool SearchTextViewObject(bool isSearchEvent, bool isFromBegining, bool isForward, string searchAlarmSelected, string selectedEvent, 
            string searchSensorSelected, string searchSenCriteriaSelected, double searchSenCriteriaValue)
        {
            List<TextViewData> filteredData = null;
            TextViewData currentObject = null;
            TextViewData objectFoundToSelect = null;
            RangeObservableCollection<TextViewData> selectedCurrentCollectionObject = null;

            // On the combined tab, isSearchEvent picks events or sensors. The events tab always
            // searches events, and the sensors tab always searches sensors.
            if (SelectedTabIndex == (int)TextViewTabsEnum.SensorsAndEvents)
            {
                if (prevSearchedForEvent != isSearchEvent)
                {
                    ClearSearchIndex();
                }
                prevSearchedForEvent = isSearchEvent;

                // For Id "72", a specific alarm text narrows the matches by SubRecord. A blank
                // text, or "ANY ALARM" in any letter case, keeps every Id "72" event. FindAll
                // keeps the matches in the order of the shown collection.
                filteredData = isSearchEvent ? (selectedEvent == "72" && !string.IsNullOrWhiteSpace(searchAlarmSelected) && !searchAlarmSelected.ToUpper().Equals("ANY ALARM") ? SensorsAndEventsList.ToList().FindAll(a => a.Id == selectedEvent && a.SubRecord == searchAlarmSelected && a.RecordCategory == DataTypeEnum.Event) : SensorsAndEventsList.ToList().FindAll(a => a.Id == selectedEvent && a.RecordCategory == DataTypeEnum.Event))
                    : SensorsAndEventsList.ToList().FindAll(a => a.Id == searchSensorSelected && a.RecordCategory == DataTypeEnum.Sensor);

                currentObject = SensorAndEventSelected;
                selectedCurrentCollectionObject = SensorsAndEventsList;                
            }
            else if (SelectedTabIndex == (int)TextViewTabsEnum.EventsData)
            {
                filteredData = selectedEvent == "72" && !string.IsNullOrWhiteSpace(searchAlarmSelected) && !searchAlarmSelected.ToUpper().Equals("ANY ALARM") ? EventsList.ToList().FindAll(a => a.Id == selectedEvent && a.SubRecord == searchAlarmSelected && a.RecordCategory == DataTypeEnum.Event) : EventsList.ToList().FindAll(a => a.Id == selectedEvent && a.RecordCategory == DataTypeEnum.Event);
                currentObject = EventSelected;
                selectedCurrentCollectionObject = EventsList;
            }
            else if (SelectedTabIndex == (int)TextViewTabsEnum.SensorsData)
            {
                filteredData = SensorList.ToList().FindAll(a => a.Id == searchSensorSelected && a.RecordCategory == DataTypeEnum.Sensor);
                currentObject = SensorSelected;
                selectedCurrentCollectionObject = SensorList;
            }

            // The value criterion applies whenever isSearchEvent is false. Rows whose Value does
            // not parse as a double are dropped. A criterion text other than the three handled
            // leaves the list unchanged. Example: "greater than" with 5 keeps Values "7.5" and
            // "12", and drops "5", "3" and any non-numeric text.
            if (!isSearchEvent)
            {
                if(filteredData != null)
                {
                    if (searchSenCriteriaSelected.ToUpper().Equals("EQUALS TO"))
                    {
                        filteredData = filteredData.Where(x => double.TryParse(x.Value, out double value) &&  Convert.ToDouble(x.Value) == searchSenCriteriaValue).ToList();
                    }
                    else if (searchSenCriteriaSelected.ToUpper().Equals("GREATER THAN"))
                    {
                        filteredData = filteredData.Where(x => double.TryParse(x.Value, out double value) && Convert.ToDouble(x.Value) > searchSenCriteriaValue).ToList();
                    }
                    else if (searchSenCriteriaSelected.ToUpper().Equals("LESS THAN"))
                    {
                        filteredData = filteredData.Where(x => double.TryParse(x.Value, out double value) && Convert.ToDouble(x.Value) < searchSenCriteriaValue).ToList();
                    }
                }                
            }


            if (filteredData != null)
            {
                if (isForward)
                {
                    // A backward search can leave the cursor at -1, so forward searches start no
                    // lower than the first match.
                    if(searchIndex < 0)
                    {
                        searchIndex = 0;
                    }

                    // After a reset, the cursor goes to the match just after the current selection
                    // when the selection is itself a match, and to the first match otherwise.
                    // Example: with matches A, B and C and B selected, the cursor becomes 2, so C
                    // is taken next.
                    if (isResetSearchIndex)
                    {
                        searchIndex = 0;

                        if (currentObject != null && filteredData.Contains(currentObject))
                        {
                            searchIndex = filteredData.IndexOf(currentObject);                            
                            searchIndex++;
                        }
                        isResetSearchIndex = false;
                    }

                    // Hands out the match at the cursor and then advances it. Once the cursor
                    // reaches the match count, nothing is selected and the method returns false at
                    // its end. This continues until ClearSearchIndex starts the walk over.
                    if (isFromBegining)
                    {
                        if (filteredData.Count > searchIndex)
                        {
                            objectFoundToSelect = filteredData[searchIndex];
                            searchIndex++;
                        }
                    }
                    else
                    {
                        // Relative search works from the current selection. When the selection is
                        // itself a match, the next match is taken. Otherwise the loop finds the
                        // last match that sits before the selection in the shown collection, or
                        // -1 when none does, and the match after it is taken. Positions come from IndexOf
                        // on the shown collection, which finds the same instances because
                        // filteredData was built from that collection.
                        if (currentObject != null)
                        {
                            searchIndex = filteredData.IndexOf(currentObject);

                            if (searchIndex == -1)
                            {
                                // Example: matches sit at positions 3, 7 and 12 of the shown
                                // collection and position 9 is selected. The loop records index 1
                                // for position 7 and breaks at position 12; the increment makes it
                                // 2, so position 12 is taken. With position 1 selected, the loop
                                // breaks at once and -1 becomes 0.
                                var prevSelectedItemIndex = selectedCurrentCollectionObject.IndexOf(currentObject);
                                for (var i = 0; i < filteredData.Count; i++)
                                {
                                    var matchPosition = selectedCurrentCollectionObject.IndexOf(filteredData[i]);

                                    if (prevSelectedItemIndex <= matchPosition)
                                        break;

                                    searchIndex = i;
                                }
                                searchIndex++;
                            }
                            else
                            { 
                                searchIndex++;
                            }
                        }

                        // With no selection, the cursor keeps whatever an earlier call left. A
                        // failed backward search can leave -1 here, which then means starting at
                        // the first match.
                        if (searchIndex == -1)
                        {
                            searchIndex = 0;    
                        }

                        // Past the last match, the method returns false without changing the
                        // selection.
                        if (filteredData.Count > searchIndex)
                        {
                            objectFoundToSelect = filteredData[searchIndex];
                        }
                        else
                        {
                            //search from beginning
                            return false;
                        }
                    }
                }
                else
                {
                    // A backward search always starts from the current selection. When the
                    // selection is a match, the previous match is taken. Otherwise the loop keeps
                    // the last match that sits before the selection, and that match is taken as it
                    // is. Example: with matches at positions 3, 7 and 12 and position 9 selected,
                    // position 7 is taken. A selected match at index 0 becomes -1 and the method
                    // returns false.
                    searchIndex = filteredData.IndexOf(currentObject);

                    if(searchIndex == -1 && selectedCurrentCollectionObject != null)
                    {
                        var prevSelectedItemIndex = selectedCurrentCollectionObject.IndexOf(currentObject);
                        for (var i=0; i < filteredData.Count;i++)
                        {
                            var matchPosition = selectedCurrentCollectionObject.IndexOf(filteredData[i]);

                            if(prevSelectedItemIndex <= matchPosition)
                                break;

                            searchIndex = i;
                        }
                    }
                    else
                    {
                        searchIndex--;
                    }

                    if (filteredData.Count > searchIndex && searchIndex >= 0)
                    {
                        objectFoundToSelect = filteredData[searchIndex];
                    }
                    else
                    {
                        //search from end
                        return false;
                    }
                }

                // The match becomes the tab's selection. The next relative or backward search
                // starts from it.
                if(objectFoundToSelect != null)
                {
                    if (SelectedTabIndex == (int)TextViewTabsEnum.SensorsAndEvents)
                    {
                        SensorAndEventSelected = objectFoundToSelect;
                    }
                    else if (SelectedTabIndex == (int)TextViewTabsEnum.EventsData)
                    {
                        EventSelected = objectFoundToSelect;
                    }
                    else if (SelectedTabIndex == (int)TextViewTabsEnum.SensorsData)
                    {
                        SensorSelected = objectFoundToSelect;
                    }
                    return true;
                }                
            }
            return false;
        }

        /// <summary>
        /// Reloads the current tab only when the argument is a TabControl with a selected index,
        /// and only once per tab change. It also resets the search, because the match lists change
        /// along with the rows.
        /// </summary>
        private void OnTabSelectionChanged(object obj)
        {
            TabControl tabControl = obj as TabControl;

            if (tabControl != null && tabControl.SelectedIndex >= 0)
            {
                if (!this._refreshDone)
                {
                    ClearSearchIndex();
                    this.RefreshData(_currentDateTimeSelected);
                    this._refreshDone = true;
                }
            }
        }

        /// <summary>
        /// Passes the date to whoever set SyncTextReportToDate. The parent reaches this method
        /// through its ScrollToDatetime delegate.
        /// </summary>
        public void ScrollToDate(DateTime dateTime)
        {
            SyncTextReportToDate?.Invoke(dateTime);
        }

        /// <summary>
        /// Sets the scroll range from 1 to the number of dates, matching ScrollChanged's one-based
        /// indexing. The view port is a quarter of the count by integer division: 10 dates give 2,
        /// and fewer than 4 give 0. ScrollBarValue is not set here.
        /// </summary>
        public void InitializeScrollObjects(List<DateTime> dateTimes)
        {
            allDatesAvailable = dateTimes;
            ScrollBarMinimum = 1;
            ScrollBarMaximum = dateTimes.Count;
            ScrollBarViewPortSize = dateTimes.Count / 4;
        }

        /// <summary>
        /// Nothing happens until the handler holds at least one date-time. Example: if 08:30 on a
        /// day is already selected, a call for 00:00 on the same day keeps 08:30 as the window
        /// start. A call for any time on another day takes that call's time. Only the current tab's
        /// data is reloaded, and the model number is then looked up for the same window.
        /// </summary>
        public void RefreshData(DateTime currentDateTime)
        {
            if (mReportHandler?.AllDateTimesList != null)
            {
                if (mReportHandler?.AllDateTimesList.Count > 0)
                {
                    if (_currentDateTimeSelected.Date.CompareTo(currentDateTime.Date) != 0)
                    {
                        _currentDateTimeSelected = currentDateTime;
                    }

                    switch (this._selectedTabIndex)
                    {
                        case (int)TextViewTabsEnum.SensorsAndEvents:
                            LoadSensorsAndEventsData(_currentDateTimeSelected);
                            break;
                        case (int)TextViewTabsEnum.EventsData:
                            // Loading the events tab also tells the parent that event search is
                            // selected.
                            _reportsViewModel.IsEventSearchSelected = true;
                            LoadEventsData(_currentDateTimeSelected);
                            break;
                        case (int)TextViewTabsEnum.SensorsData:
                            LoadSensorsData(_currentDateTimeSelected);
                            break;
                        case (int)TextViewTabsEnum.SensorsEventsTabular:
                            LoadSensorsAndEventsTabular(_currentDateTimeSelected);
                            break;
                    }

                    var modelNumber = GetModelNumberForCurrentDate(_currentDateTimeSelected);

                    if (!string.IsNullOrEmpty(modelNumber))
                    {
                        ModelNumberChanged = modelNumber;
                    }                    
                }                
            }
        }

        /// <summary>
        /// Returns the ValueContent of the last record, in parsed order, that has ID 12, an Event
        /// or USBInfo category and a time inside the day window. It returns null when there is no
        /// such record. ID 12 is the id that GetMappingDataContent labels "Unit Model Number".
        /// </summary>
        private string GetModelNumberForCurrentDate(DateTime currentDateTimeSelected)
        {
            string modelNumber = string.Empty;
            DateFilter dateFilter = new DateFilter();
            dateFilter.SetDateFilter(currentDateTimeSelected, GetEndDate(currentDateTimeSelected), DateFilterType.DateRange);

            var modelNumberList = mReportHandler.GetADXFileParsedData().FindAll((a) =>
            {
                if (a.RecordCategory == DataTypeEnum.Event || a.RecordCategory == DataTypeEnum.USBInfo)
                {
                    if (a.ActualDateTime >= dateFilter.FromDate && a.ActualDateTime <= dateFilter.ToDate)
                    {
                        return (a.ID == 12);
                    }
                }
                return false;
            });

            return modelNumberList?.LastOrDefault()?.ValueContent;
        }


        /// <summary>
        /// newValue is one-based and must lie between 1 and the number of dates, or the list index
        /// throws. The parent's selected date is written first, so this view and the parent both
        /// refresh for that date. Example with 5 dates: 1 disables First and Previous and enables
        /// Next and Last, 5 does the reverse, and 3 enables all four.
        /// </summary>
        public void ScrollChanged(int newValue)
        {
            _reportsViewModel.mSelectedDateDataDateTime = allDatesAvailable[newValue - 1];
            this.RefreshData(_reportsViewModel.mSelectedDateDataDateTime);
            this._reportsViewModel.RefreshDataOnScrollChange(_reportsViewModel.mSelectedDateDataDateTime);

            if (newValue == 1)
            {
                _reportsViewModel.IsEnableFirstButton = false;
                _reportsViewModel.IsEnablePrevButton = false;

                _reportsViewModel.IsEnableNextButton = true;
                _reportsViewModel.IsEnableLastButton = true;
            }
            else if (newValue == allDatesAvailable.Count)
            {
                _reportsViewModel.IsEnableFirstButton = true;
                _reportsViewModel.IsEnablePrevButton = true;

                _reportsViewModel.IsEnableNextButton = false;
                _reportsViewModel.IsEnableLastButton = false;
            }
            else
            {
                _reportsViewModel.IsEnableFirstButton = false;
                _reportsViewModel.IsEnablePrevButton = false;

                _reportsViewModel.IsEnableNextButton = false;
                _reportsViewModel.IsEnableLastButton = false;

                // Between the two ends both tests pass, so all four buttons end up enabled.
                if (newValue > 1)
                {
                    _reportsViewModel.IsEnableFirstButton = true;
                    _reportsViewModel.IsEnablePrevButton = true;
                }

                if (newValue < allDatesAvailable.Count)
                {
                    _reportsViewModel.IsEnableNextButton = true;
                    _reportsViewModel.IsEnableLastButton = true;
                }
            }

            // The date text shown by the parent uses the parent's own DateFormatSelected.
            _reportsViewModel.SelectedDateData = allDatesAvailable[newValue - 1].ToString(this._reportsViewModel.DateFormatSelected);
        }

        /// <summary>
        /// Fills the combined tab and selects its first row, so a relative search starts from the
        /// top. The collection is created once and then cleared and refilled, so bindings keep the
        /// same instance. Any exception is logged and swallowed. If it happens before Clear, the
        /// previous day's rows stay.
        /// </summary>
        private void LoadSensorsAndEventsData(DateTime currentDateTime)
        {
            try
            {
                if (SensorsAndEventsList == null)
                {
                    SensorsAndEventsList = new RangeObservableCollection<TextViewData>();
                }

                List<TextViewData> models = GetSensorAndEventsData(currentDateTime);
                SensorsAndEventsList.Clear();
                SensorsAndEventsList.AddRange(models);

                if (models.Count > 0)
                {
                    SensorAndEventSelected = models[0];
                }
            }
            catch (Exception exp)
            {
                CANLogger.WriteLog(string.Format("Exception Message - {0} Stacktrace -{1}", exp.Message, exp.StackTrace));
            }
        }
        /// <summary>
        /// Fills the events tab from Event and USBInfo records in the day window. It skips ID 67
        /// and any ID the event filter has not selected. These rows leave Value unset, and unlike
        /// the combined tab, no row is selected.
        /// </summary>
        private void LoadEventsData(DateTime currentDateTime)
        {
            try
            {
                List<Reports.ReportDataModel> models;
                DateFilter dateFilter = new DateFilter();
                dateFilter.SetDateFilter(currentDateTime, GetEndDate(currentDateTime), DateFilterType.DateRange);

                this.GetEventsDataByDate(out models, dateFilter);

                if (EventsList == null)
                {
                    EventsList = new RangeObservableCollection<TextViewData>();
                }

                this.tempEventsList = new List<TextViewData>();

                foreach (var reportData in models)
                {
                    if (EventsFilter.INSTANCE.IsEventSelected(reportData.ID))
                    {
                        // SubRecord joins value and unit with nothing between them: ValueContent
                        // "5" and UnitContent "V" give "5V".
                        this.tempEventsList.Add(new TextViewData
                        {
                            Id = reportData.ID.ToString(),
                            Time = reportData.TimeStampAsString,
                            Record = reportData.DataContent,
                            SubRecord = reportData.ValueContent + reportData.UnitContent,
                            RecordCategory = reportData.RecordCategory,
                            RecordDateTime = reportData.ActualDateTime
                        });
                    }
                }

                EventsList.Clear();
                EventsList.AddRange(tempEventsList);
            }
            catch (Exception exp)
            {
                CANLogger.WriteLog(string.Format("Exception Message - {0} Stacktrace -{1}", exp.Message, exp.StackTrace));
            }
        }

        /// <summary>
        /// Fills the sensors tab from Sensor and Config records in the day window that the sensor
        /// filter accepts by DataContent and ID. The refill runs through
        /// Application.Current.Dispatcher.Invoke, which executes it on the UI thread and waits for
        /// it to finish. The other loaders change their collections directly.
        /// </summary>
        private void LoadSensorsData(DateTime currentDateTime)
        {
            try
            {
                List<Reports.ReportDataModel> models;
                DateFilter dateFilter = new DateFilter();
                dateFilter.SetDateFilter(currentDateTime, GetEndDate(currentDateTime), DateFilterType.DateRange);

                this.GetSensorDataByDate(out models, dateFilter);
                if (SensorList == null)
                {
                    SensorList = new RangeObservableCollection<TextViewData>();
                }

                 tempSensorList = new List<TextViewData>();
                foreach (var reportData in models)
                {
                    if (SensorsFilter.INSTANCE.IsSensorSelected(reportData.DataContent, reportData.ID))
                    {
                        tempSensorList.Add(new TextViewData
                        {
                            Id = reportData.ID.ToString(),
                            Time = reportData.TimeStampAsString,
                            Record = reportData.DataContent,
                            SubRecord = reportData.ValueContent + reportData.UnitContent,
                            Value = reportData.ValueContent,
                            RecordCategory = reportData.RecordCategory,
                            RecordDateTime = reportData.ActualDateTime
                        });
                    }
                }



                Application.Current.Dispatcher.Invoke(delegate
                {
                    SensorList.Clear();
                    SensorList.AddRange(tempSensorList);
                });
            }
            catch (Exception exp)
            {
                CANLogger.WriteLog(string.Format("Exception Message - {0} Stacktrace -{1}", exp.Message, exp.StackTrace));
            }
        }

        /// <summary>
        /// Builds the combined tab's rows in the parsed records' order from USBInfo, Sensor, Event
        /// and Config records in the day window. Sensor and Config rows pass through the sensor
        /// filter and carry Value. Event and USBInfo rows pass through the event filter and carry
        /// no Value. Unlike the events tab, this keeps ID 67.
        /// </summary>
        private List<TextViewData> GetSensorAndEventsData(DateTime currentDateTime)
        {
            DateFilter dateFilter = new DateFilter();
            dateFilter.SetDateFilter(currentDateTime, this.GetEndDate(currentDateTime), DateFilterType.DateRange);

            var models = mReportHandler.GetADXFileParsedData().FindAll((a) =>
            {
                if (a.RecordCategory == DataTypeEnum.USBInfo ||
                a.RecordCategory == DataTypeEnum.Sensor ||
                a.RecordCategory == DataTypeEnum.Event ||
                a.RecordCategory == DataTypeEnum.Config)
                {
                    if (a.ActualDateTime >= dateFilter.FromDate && a.ActualDateTime <= dateFilter.ToDate)
                    {
                        return true;
                    }
                }
                return false;
            });

            var data = new List<TextViewData>();
            foreach (var reportData in models)
            {
                if (reportData.RecordCategory == DataTypeEnum.Sensor || reportData.RecordCategory == DataTypeEnum.Config)
                {
                    if (SensorsFilter.INSTANCE.IsSensorSelected(reportData.DataContent, reportData.ID))
                    {
                        data.Add(new TextViewData
                        {
                            Id = reportData.ID.ToString(),
                            Time = reportData.TimeStampAsString,
                            Record = reportData.DataContent,
                            SubRecord = reportData.ValueContent + reportData.UnitContent,
                            Value = reportData.ValueContent,
                            RecordCategory = reportData.RecordCategory,
                            RecordDateTime = reportData.ActualDateTime
                        });
                    }
                }
                else if (reportData.RecordCategory == DataTypeEnum.Event || reportData.RecordCategory == DataTypeEnum.USBInfo)
                {
                    if (EventsFilter.INSTANCE.IsEventSelected(reportData.ID))
                    {
                        data.Add(new TextViewData
                        {
                            Id = reportData.ID.ToString(),
                            Time = reportData.TimeStampAsString,
                            Record = reportData.DataContent,
                            SubRecord = reportData.ValueContent + reportData.UnitContent,
                            RecordCategory = reportData.RecordCategory,
                            RecordDateTime = reportData.ActualDateTime
                        });
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Builds a grid with one row per distinct timestamp that has a selected event or sensor
        /// reading in its minute. It then replaces SensorsAndEventsTabularList with a view of that
        /// grid. Cells are filled by caption: "Time", "SP" and "Events" are fixed, and every other
        /// caption is a sensor number.
        /// </summary>
        private void LoadSensorsAndEventsTabular(DateTime currentDateTime)
        {
            //For Column Header use "sensor Number and acronymn with sensortype label "
            DataTable tabularData = new DataTable();

            DataColumn colTime = tabularData.Columns.Add("Time");
            colTime.Caption = "Time";

            // The set point column's name uses the temperature unit label.
            DataColumn colSP = tabularData.Columns.Add("SP1" + GetSensorTypeUnitLabel("Temperature"));
            colSP.Caption = "SP";

            foreach (var sensor in SensorsFilter.INSTANCE.SensorsList)
            {
                if (sensor.Selected && !string.IsNullOrEmpty(sensor.Acronym))
                {
                    // The column name is the acronym plus the unit label, while the caption holds
                    // the sensor number used to fill the cells. DataTable column names must be
                    // unique, so two selected sensors that produce the same name make Add throw.
                    // Sensors without an acronym get no column.
                    DataColumn tabularColumn = tabularData.Columns.Add(sensor.Acronym + GetSensorTypeUnitLabel(sensor.SensorType));
                    tabularColumn.Caption = sensor.Number.ToString();
                }
            }

            DataColumn colEvents = tabularData.Columns.Add("Events");
            colEvents.Caption = "Events";

            DateFilter dateFilter = new DateFilter();
            dateFilter.SetDateFilter(currentDateTime, GetEndDate(currentDateTime), DateFilterType.DateRange);

            // Selected events in the day window, joined on ID with the event filter. IDs 76, 1, 2,
            // 3 and 4 are excluded, and only Event records count here, not USBInfo.
            List<Reports.ReportDataModel> eventItems = (from model in this.mReportHandler.ParsedADXRecords
                                                        join eventItem in EventsFilter.INSTANCE.EventsList on model.ID equals eventItem.ID
                                                        select new { model, eventFilterItem = eventItem } into a
                                                        where a.eventFilterItem.Selected && a.model.RecordCategory == DataTypeEnum.Event && a.model.ID != 76 && a.model.ID != 1 && a.model.ID != 2 && a.model.ID != 3 && a.model.ID != 4 && a.model.ActualDateTime >= dateFilter.FromDate && a.model.ActualDateTime <= dateFilter.ToDate
                                                        select a.model).ToList();

            // Selected sensor readings in the day window, joined where the record ID equals the
            // filter's sensor Number.
            List<Reports.ReportDataModel> senItems = (from model in this.mReportHandler.ParsedADXRecords
                                                      join senItem in SensorsFilter.INSTANCE.SensorsList on model.ID equals senItem.Number
                                                      select new { model, senFilterItem = senItem } into a
                                                      where a.senFilterItem.Selected && a.model.RecordCategory == DataTypeEnum.Sensor && a.model.ActualDateTime >= dateFilter.FromDate && a.model.ActualDateTime <= dateFilter.ToDate
                                                      select a.model).ToList();

            // Every distinct timestamp from either list, in ascending order. Each one is a
            // candidate row.
            var allDatesFromSenEvents = senItems.Select(x => x.ActualDateTime).Distinct().Concat(eventItems.Select(x => x.ActualDateTime).Distinct()).Distinct().OrderBy(x => x);

            // Both values live across rows. spValue carries the last set point found on to later
            // rows, and eventAcronym is reset after each event.
            string eventAcronym = string.Empty;
            string spValue = string.Empty;

            // Set point records are taken from all parsed records, not only the day's, so a day
            // can start with a set point recorded earlier. DataContent is compared upper-cased.
            List<Reports.ReportDataModel> setpointEvents = this.mReportHandler.ParsedADXRecords.FindAll(x => (x.ID == 76 && x.DataContent.ToUpper() == "SET POINT") || (x.ID == 5 && x.DataContent.ToUpper() == "SETPOINT CHANGED"));

            foreach (var item in allDatesFromSenEvents)
            {
                string eventNames = string.Empty;

                // Takes the latest set point at or before this timestamp. Example: set points at
                // 06:00 and 12:00 give 06:00's value for rows from 06:00 to 11:59, and 12:00's
                // value from then on. A timestamp before any set point keeps the previous row's
                // value, which is empty at first.
                var setpointData = setpointEvents.FindAll(x => x.ActualDateTime.CompareTo(item) <= 0).OrderByDescending(y => y.ActualDateTime);
                if (setpointData.Count() > 0)
                {
                    spValue = setpointData.ToList()[0].ValueContent;
                }


                // Events join a row by comparing TimeStampAsString with the timestamp formatted as
                // HH:mm, so matching is by minute. Two timestamps in the same minute, such as
                // 10:15:05 and 10:15:40, each get a row with the same events and readings.
                foreach (var events in eventItems.FindAll(x => x.TimeStampAsString == item.ToString("HH:mm")))
                {
                    if (EventsFilter.INSTANCE.GetEvent(events.ID).Selected)
                    {
                        eventAcronym = EventsFilter.INSTANCE.GetEvent(events.ID).Acronym;
                        // ID 72 shows its AlarmID instead of the filter acronym. ID 15 with a
                        // Value that parses as a byte shows the system mode acronym for that
                        // value, when the filter defines one.
                        if (events.ID == 72)
                        {
                            eventAcronym = events.AlarmID;
                        }
                        else
                        {
                            byte valueContentOfEvent;
                            if (events.ID == 15 && byte.TryParse(events.Value, out valueContentOfEvent))
                            {
                                if (EventsFilter.INSTANCE.SystemModesAcronymn.ContainsKey(valueContentOfEvent))
                                {
                                    eventAcronym = EventsFilter.INSTANCE.SystemModesAcronymn[valueContentOfEvent];
                                }
                            }
                        }
                    }

                    // Joins acronyms with commas: "A" then "B" give "A,B". An empty first acronym
                    // leaves the list empty.
                    eventNames = (eventNames == string.Empty ? eventAcronym : (eventNames + "," + eventAcronym));
                    eventAcronym = string.Empty;
                }

                List<Reports.ReportDataModel> senItemFilteredByDate = senItems.FindAll(x => x.TimeStampAsString == item.ToString("HH:mm"));

                // A timestamp with no events and no readings in its minute adds no row.
                if (!string.IsNullOrWhiteSpace(eventNames) || senItemFilteredByDate.Count > 0)
                {
                    DataRow tabularRow = tabularData.NewRow();

                    foreach (DataColumn dataColumn in tabularData.Columns)
                    {
                        if (dataColumn.Caption == "Time")
                        {
                            tabularRow[dataColumn] = item.ToString("HH:mm");
                        }
                        else if (dataColumn.Caption == "SP")
                        {
                            tabularRow[dataColumn] = spValue;
                        }
                        else if (dataColumn.Caption == "Events")
                        {
                            tabularRow[dataColumn] = eventNames;
                        }
                        else
                        {
                            // For sensor columns, the caption is parsed as the sensor ID, and the
                            // first reading of that sensor in the minute fills the cell. Without
                            // such a reading the cell stays empty.
                            Reports.ReportDataModel senModel = senItemFilteredByDate.FirstOrDefault(x => x.ID == Convert.ToInt32(dataColumn.Caption));
                            if (senModel != null)
                            {
                                tabularRow[dataColumn] = senModel.ValueContent;
                            }
                        }
                    }

                    tabularData.Rows.Add(tabularRow);
                }
            }

            // Each call assigns a new view, replacing the old one.
            this.SensorsAndEventsTabularList = new DataView(tabularData);
        }

        /// <summary>
        /// Shows the configuration in force at the selected row of the current tab. Any other tab
        /// returns without a message. The method needs at least one ID 76 event at or before the
        /// row's time; otherwise it reports that none was found. It then builds configuration rows
        /// in time order up to the row's time and shows them in a dialog.
        /// </summary>
        private void OpenCurrentConfiguration()
        {
            TextViewData currentRow = null;
            switch (SelectedTabIndex)
            {
                case (int)TextViewTabsEnum.SensorsAndEvents:
                    currentRow = SensorAndEventSelected;
                    break;
                case (int)TextViewTabsEnum.EventsData:
                    currentRow = EventSelected;
                    break;
                case (int)TextViewTabsEnum.SensorsData:
                    currentRow = SensorSelected;
                    break;
                default:
                    return;
            }

            if (currentRow == null)
            {
                MessageBox.Show("Please select a Event/Sensor in the report to view Configuration.", "Reports", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            List<Reports.ReportDataModel> reportDataModels = mReportHandler.GetADXFileParsedData();

            if (reportDataModels == null)
            {
                return;
            }

            var configReportDataModels = reportDataModels.FindAll((x) => x.ID == 76 && x.ActualDateTime <= currentRow.RecordDateTime && x.RecordCategory == DataTypeEnum.Event);

            if (configReportDataModels != null && configReportDataModels.Count > 0)
            {
                configReportDataModels.Sort((x, y) => DateTime.Compare(y.ActualDateTime, x.ActualDateTime));

                // Candidates are Event or USBInfo records with one of the listed IDs, at or before
                // the row's time. They are sorted oldest first, so later records overwrite earlier
                // values.
                List<Reports.ReportDataModel> ItemsWithConfigData = reportDataModels.FindAll((a) =>
                {
                    if (a.RecordCategory == DataTypeEnum.Event || a.RecordCategory == DataTypeEnum.USBInfo)
                    {
                        if (a.ID == 76 || a.ID == 1 || a.ID == 2 || a.ID == 3 || a.ID == 4 || a.ID == 5 || a.ID == 9 ||
a.ID == 10 || a.ID == 11 || a.ID == 12 || a.ID == 15 || a.ID == 26 || a.ID == 28 || a.ID == 33 || a.ID == 37 || a.ID == 40 || a.ID == 80)
                        {
                            return a.ActualDateTime <= currentRow.RecordDateTime;
                        }
                    }
                    return false;
                }).OrderBy(x => x.ActualDateTime).ToList();


                List<TextViewData> configData = new List<TextViewData>();

                foreach (Reports.ReportDataModel reportData in ItemsWithConfigData)
                {
                    string content = GetMappingDataContent(reportData);
                    // A record updates the first row whose DataContent equals its mapped label, so
                    // the newest value up to the selected time wins. New rows are added only for
                    // USBInfo records and for ID 76, 2 or 1 events. A record with another ID
                    // appears only by updating such a row. Example: an ID 12 record maps to "Unit
                    // Model Number" and updates a row only if an earlier added record had exactly
                    // that DataContent.
                    var existingRowData = configData.Where(x => x.DataContent.Equals(content)).FirstOrDefault();
                    if (existingRowData != null)
                    {
                        existingRowData.SubRecord = reportData.ValueContent + reportData.UnitContent;
                    }
                    else if (reportData.RecordCategory == DataTypeEnum.USBInfo ||
                        (reportData.RecordCategory == DataTypeEnum.Event && reportData.ID == 76) ||
                        (reportData.RecordCategory == DataTypeEnum.Event && reportData.ID == 2) ||
                        (reportData.RecordCategory == DataTypeEnum.Event && reportData.ID == 1))
                    {
                        configData.Add(new TextViewData
                        {
                            Id = reportData.ID.ToString(),
                            Time = reportData.TimeStampAsString,
                            DataContent = reportData.DataContent,
                            Record = reportData.RecordCategory == DataTypeEnum.Event ? ("---- " + reportData.DataContent + " ----") : reportData.DataContent,
                            SubRecord = reportData.ValueContent + reportData.UnitContent,
                            RecordCategory = reportData.RecordCategory,
                            RecordDateTime = reportData.ActualDateTime
                        });
                    }
                }

                // The title date uses the Excel date pattern plus HH:mm, for example MM-dd-yyyy
                // HH:mm for American units.
                var curretReportConfigViewModel = new ReportCurrentConfigViewModel(currentRow.RecordDateTime.ToString(ExcelDateFormatSelected + " HH:mm"), configData);
                var currentConfigView = new VELNOLOR.Views.Controls.ReportCurrentConfiguration();
                currentConfigView.DataContext = curretReportConfigViewModel;
                // The dialog is the shared DialogWindow.Instance. It is given the main window as
                // owner, plus its title and style, before each showing.
                DialogWindow dialogWindow = Styles.DialogWindow.Instance;
                dialogWindow.Owner = Application.Current.MainWindow;

                dialogWindow.Title = "Configuration";
                dialogWindow.SetWindowStyle(WindowStyle.SingleBorderWindow);
                dialogWindow.ShowDialog(currentConfigView);
            }
            else
            {
                MessageBox.Show("No Configuration data found for the selected record.", "Reports", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Six IDs map to fixed labels, and every other ID uses its own DataContent.
        /// OpenCurrentConfiguration matches configuration rows on this label.
        /// </summary>
        private string GetMappingDataContent(Reports.ReportDataModel item)
        {
            string label = string.Empty;
            switch (item.ID)
            {
                case 5:
                    label = "Set Point";
                    break;
                case 10:
                    label = "Tractor Id";
                    break;
                case 11:
                    label = "Unit Serial Number";
                    break;
                case 12:
                    label = "Unit Model Number";
                    break;
                case 15:
                    label = "System Mode";
                    break;
                case 26:
                    label = "Data Recording Interval";
                    break;
                default:
                    label = item.DataContent;
                    break;
            }
            return label;
        }


        /// <summary>
        /// Returns a unit suffix that starts with a newline, which puts the unit on its own line in
        /// the column header. Pressure falls back to kpa for any unit other than psig and bars. An
        /// unknown sensor type gives an empty suffix.
        /// </summary>
        private string GetSensorTypeUnitLabel(string sensorType)
        {
            string unitLabel = string.Empty;

            switch (sensorType)
            {
                case "Temperature":
                    unitLabel = "\n(" + ((Members.TemperatureUnit == Renritia.Common.Enumerations.Temperature.Fahrenheit) ? "F" : "C") + ")";
                    break;

                case "Pressure":
                    unitLabel = "\n(" + ((Members.PressureUnit == Renritia.Common.Enumerations.Pressure.PSIG) ? "psig" : ((Members.PressureUnit == Renritia.Common.Enumerations.Pressure.bars) ? "bars" : "kpa")) + ")";
                    break;

                case "Voltage":
                    unitLabel = "\n(V)";
                    break;
                case "Frequency":
                    unitLabel = "\n(Hz)";
                    break;

                default:
                    break;
            }

            return unitLabel;
        }
        /// <summary>
        /// Returns, through the out list, the Sensor and Config records whose time lies inside the
        /// inclusive window, and returns their count as the result.
        /// </summary>
        private int GetSensorDataByDate(out List<Reports.ReportDataModel> fields, DateFilter dateFilter)
        {
            var reportDataModels = mReportHandler.GetADXFileParsedData();
            var startDate = dateFilter.FromDate;
            var endDate = dateFilter.ToDate;
            fields =
               reportDataModels.FindAll((a) =>
               {
                   if (a.RecordCategory == DataTypeEnum.Sensor ||
                   a.RecordCategory == DataTypeEnum.Config)
                   {
                       if (a.ActualDateTime >= startDate && a.ActualDateTime <= endDate)
                       {
                           return true;
                       }
                   }
                   return false;
               });

            return (fields.Count);
        }

        /// <summary>
        /// Works like GetSensorDataByDate but for Event and USBInfo records, leaving out ID 67.
        /// </summary>
        private int GetEventsDataByDate(out List<Reports.ReportDataModel> fields, DateFilter dateFilter)
        {
            var reportDataModels = this.mReportHandler.GetADXFileParsedData();
            var startDate = dateFilter.FromDate;
            var endDate = dateFilter.ToDate;
            fields =
                reportDataModels.FindAll((a) =>
                {
                    if (a.RecordCategory == DataTypeEnum.Event ||
                    a.RecordCategory == DataTypeEnum.USBInfo)
                    {
                        if (a.ID != 67)
                        {
                            if (a.ActualDateTime >= startDate && a.ActualDateTime <= endDate)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                });

            return fields.Count;
        }


        /// <summary>
        /// Returns the latest recorded date-time on the same calendar date. When that date has
        /// none, it returns the input itself, which shrinks the window to one instant. Example:
        /// records at 06:00, 14:30 and 23:10 on a day give 23:10 for any input on that day.
        /// </summary>
        private DateTime GetEndDate(DateTime currentDateTime)
        {
            var endDate = currentDateTime;

            var dateTimes = this.mReportHandler.AllDateTimesList.FindAll(x => x.Date == currentDateTime.Date).OrderBy(y => y);
            if (dateTimes != null)
            {
                var result = dateTimes.ToList();
                if (result.Count > 0)
                {
                    endDate = result[result.Count - 1];
                }
            }

            return endDate;
        }

        /// <summary>
        /// Exports only the list tabs; the tabular tab and other indexes return false. Excel gets a
        /// file information sheet plus one sheet per day, and PDF gets the rows as padded text.
        /// isCompleteData covers every recorded day; otherwise only the day of reportDataForDate is
        /// exported.
        /// </summary>
        public bool ExportTextReport(string filePath, ReportsViewModel.ExportReportType exportReportType, bool isCompleteData, DateTime reportDataForDate)
        {
            bool isSuccess = false;
            if (SelectedTabIndex == (int)TextViewTabsEnum.SensorsAndEvents || SelectedTabIndex == (int)TextViewTabsEnum.SensorsData
                || SelectedTabIndex == (int)TextViewTabsEnum.EventsData)
            {
                if (exportReportType == ReportsViewModel.ExportReportType.Excel)
                {
                    Dictionary<string, object[,]> excelData = GetFileInformationForExcel();

                    Dictionary<string, object[,]> excelEventSensorData = GetEventSensorExcelData(isCompleteData, reportDataForDate);

                    VELNOLOR.Export.ExcelExport excelExport = new VELNOLOR.Export.ExcelExport();
                    isSuccess = excelExport.CreateExcel(filePath, excelData, excelEventSensorData);
                    return isSuccess;
                }
                else if (exportReportType == ReportsViewModel.ExportReportType.PDF)
                {
                    isSuccess = ExportDataToPDF(filePath, isCompleteData, reportDataForDate);
                    return isSuccess;
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// The "File Information" sheet is an 8 by 2 array. Row 0 is left empty, and rows 1 to 7
        /// hold label and value pairs. In the date pattern, hh is the 12-hour hour.
        /// </summary>
        private Dictionary<string, object[,]> GetFileInformationForExcel()
        {
            var dateFormat = Members.DateUnit == Renritia.Common.Enumerations.Date.American ? "MM/dd/yyyy hh:mm" : "dd/MM/yyyy hh:mm";
            object[,] fileInformationData = new object[8, 2];
            fileInformationData[1, 0] = "Model Number";
            fileInformationData[1, 1] = this.mReportHandler.CurrentADXFileInfo.ModelNumber;

            fileInformationData[2, 0] = "Tractor ID";
            fileInformationData[2, 1] = this.mReportHandler.CurrentADXFileInfo.TrailerID;

            fileInformationData[3, 0] = "Unit Serial Number";
            fileInformationData[3, 1] = this.mReportHandler.CurrentADXFileInfo.UnitSerialNumber;

            fileInformationData[4, 0] = "Micro Serial Number";
            fileInformationData[4, 1] = this.mReportHandler.CurrentADXFileInfo.MicroSerialNumber;

            fileInformationData[5, 0] = "Micro Software Revision";
            fileInformationData[5, 1] = this.mReportHandler.CurrentADXFileInfo.SoftwareRevision;

            fileInformationData[6, 0] = "Extraction Method";
            fileInformationData[6, 1] = this.mReportHandler.CurrentADXFileInfo.ExtractionMethod;

            fileInformationData[7, 0] = "Extraction Time";
            fileInformationData[7, 1] = this.mReportHandler.CurrentADXFileInfo.ExtractionDate.ToString(dateFormat);

            Dictionary<string, object[,]> excelData = new Dictionary<string, object[,]>();
            excelData.Add("File Information", fileInformationData);

            return excelData;
        }

        /// <summary>
        /// Returns one array per day that has records, keyed by the day in the Excel pattern. A
        /// complete export runs from the first to the last recorded date; otherwise it covers only
        /// reportDataForDate's date. AllDateTimesList.Min and Max throw on an empty list. Each
        /// day's window starts at midnight and ends at that date's last recorded time.
        /// </summary>
        private Dictionary<string, object[,]> GetEventSensorExcelData(bool isComplete, DateTime reportDataForDate)
        {
            Dictionary<string, object[,]> excelEventSensorData = new Dictionary<string, object[,]>();
            List<Reports.ReportDataModel> fields = new List<Reports.ReportDataModel>();

            var startDate = (isComplete) ? this.mReportHandler.AllDateTimesList.Min().Date : reportDataForDate.Date;
            var endDate = (isComplete) ? this.mReportHandler.AllDateTimesList.Max().Date : reportDataForDate.Date;

            bool isSensorDataSelected = false;
            bool isEventDataSelected = false;

            if (this.SelectedTabIndex == (int)TextViewTabsEnum.SensorsAndEvents)
            {
                isSensorDataSelected = true;
                isEventDataSelected = true;
            }
            else if (this.SelectedTabIndex == (int)TextViewTabsEnum.SensorsData)
            {
                isSensorDataSelected = true;
            }
            else if (this.SelectedTabIndex == (int)TextViewTabsEnum.EventsData)
            {
                isEventDataSelected = true;
            }

            // fields collects one day at a time and is cleared after each day that had records. A
            // day with nothing leaves it empty for the next day.
            for (var dt = startDate; dt.CompareTo(endDate) <= 0; dt = dt.AddDays(1))
            {
                DateFilter dateFilter = new DateFilter();
                dateFilter.SetDateFilter(dt, GetEndDate(dt), DateFilterType.DateRange);

                if (isEventDataSelected)
                {
                    // Unlike the on-screen tabs, this includes USBInfo records and every selected
                    // event ID.
                    List<Reports.ReportDataModel> eventItems = (from model in this.mReportHandler.ParsedADXRecords
                                                                join eventItem in EventsFilter.INSTANCE.EventsList on model.ID equals eventItem.ID
                                                                select new { model, eventFilterItem = eventItem } into a
                                                                where a.eventFilterItem.Selected && (a.model.RecordCategory == DataTypeEnum.Event || a.model.RecordCategory == DataTypeEnum.USBInfo) && a.model.ActualDateTime >= dateFilter.FromDate && a.model.ActualDateTime <= dateFilter.ToDate
                                                                select a.model).ToList();

                    fields.AddRange(eventItems);
                    eventItems.Clear();
                }

                if (isSensorDataSelected)
                {
                    List<Reports.ReportDataModel> senItems = (from model in this.mReportHandler.ParsedADXRecords
                                                              join senItem in SensorsFilter.INSTANCE.SensorsList on model.ID equals senItem.Number
                                                              select new { model, senFilterItem = senItem } into a
                                                              where a.senFilterItem.Selected && a.model.RecordCategory == DataTypeEnum.Sensor && a.model.ActualDateTime >= dateFilter.FromDate && a.model.ActualDateTime <= dateFilter.ToDate
                                                              select a.model).ToList();
                    fields.AddRange(senItems);
                    senItems.Clear();

                }

                if (fields.Count > 0)
                {
                    // OrderBy is stable, so records with equal times keep events before sensors,
                    // the order in which they were added.
                    fields = fields.OrderBy(x => x.ActualDateTime).ToList();

                    // Each row has six columns, and this method fills the first four. Column 0
                    // holds the time for Event and Sensor records, and columns 1 and 2 hold
                    // content and value. For IDs 76, 1, 2, 3 and 4, Event records fill only column
                    // 1, and USBInfo records fill columns 2 and 3.
                    object[,] excelEventSensorDataForaDay = new object[fields.Count, 6];

                    for (var i = 0; i < fields.Count; i++)
                    {
                        Reports.ReportDataModel item = fields[i];

                        if (fields[i].RecordCategory == DataTypeEnum.Event || fields[i].RecordCategory == DataTypeEnum.Sensor)
                        {
                            excelEventSensorDataForaDay[i, 0] = fields[i].TimeStampAsString;
                        }

                        if (((item.RecordCategory == DataTypeEnum.Event) || (item.RecordCategory == DataTypeEnum.USBInfo))
                && (item.ID == 76 || item.ID == 1 || item.ID == 2 || item.ID == 3 || item.ID == 4))
                        {
                            if (item.RecordCategory == DataTypeEnum.Event)
                            {
                                excelEventSensorDataForaDay[i, 1] = item.DataContent;
                            }
                            else if (item.RecordCategory == DataTypeEnum.USBInfo)
                            {
                                excelEventSensorDataForaDay[i, 2] = item.DataContent;
                                excelEventSensorDataForaDay[i, 3] = item.ValueContent + item.UnitContent; ;
                            }

                        }
                        else
                        {
                            excelEventSensorDataForaDay[i, 1] = item.DataContent;
                            excelEventSensorDataForaDay[i, 2] = item.ValueContent + item.UnitContent;
                        }
                    }

                    // Dictionary.Add needs unique keys. Each pass of the loop is a different date,
                    // so the keys do not repeat.
                    excelEventSensorData.Add(dt.ToString(this.ExcelDateFormatSelected), excelEventSensorDataForaDay);
                    fields.Clear();
                }
            }

            return excelEventSensorData;
        }

        /// <summary>
        /// Writes a heading for the tab. Then, for each day with records, it writes a "New Day"
        /// line followed by one text line per record. Unlike the Excel export, a single-day export
        /// keeps reportDataForDate's time, so its window starts at that time rather than at
        /// midnight. The method returns true once the file is ended; exceptions are not caught
        /// here.
        /// </summary>
        private bool ExportDataToPDF(string filePath, bool isComplete, DateTime reportDataForDate)
        {
            List<Reports.ReportDataModel> fields = new List<Reports.ReportDataModel>();

            var startDate = (isComplete) ? this.mReportHandler.AllDateTimesList.Min().Date : reportDataForDate;
            var endDate = (isComplete) ? this.mReportHandler.AllDateTimesList.Max().Date : reportDataForDate;

            bool isSensorDataSelected = false;
            bool isEventDataSelected = false;

            string dateFormat = Members.DateUnit == Renritia.Common.Enumerations.Date.American ? "MM/dd/yyyy" : "dd/MM/yyyy";

            PDFExport pdfExport = new PDFExport(filePath, 63, 8, 11);

            if (this.SelectedTabIndex == (int)TextViewTabsEnum.SensorsAndEvents)
            {
                isSensorDataSelected = true;
                isEventDataSelected = true;
                if (isComplete)
                {
                    pdfExport.WriteLineToPDF("Sensors & Events from " + startDate.ToString(dateFormat) + " to " + endDate.ToString(dateFormat));
                }
                else
                {
                    pdfExport.WriteLineToPDF("Sensors & Events for " + startDate.ToString(dateFormat));
                }
            }
            else if (this.SelectedTabIndex == (int)TextViewTabsEnum.SensorsData)
            {
                isSensorDataSelected = true;
                if (isComplete)
                {
                    pdfExport.WriteLineToPDF("Sensors from " + startDate.ToString(dateFormat) + " to " + endDate.ToString(dateFormat));
                }
                else
                {
                    pdfExport.WriteLineToPDF("Sensors for " + startDate.ToString(dateFormat));
                }
            }
            else if (this.SelectedTabIndex == (int)TextViewTabsEnum.EventsData)
            {
                isEventDataSelected = true;
                if (isComplete)
                {
                    pdfExport.WriteLineToPDF("Events from " + startDate.ToString(dateFormat) + " to " + endDate.ToString(dateFormat));
                }
                else
                {
                    pdfExport.WriteLineToPDF("Events for " + startDate.ToString(dateFormat));
                }
            }
            pdfExport.WriteLineToPDF(" ");


            // For a complete export, dt steps by whole days from midnight of the first recorded
            // date through the last.
            for (var dt = startDate; dt.CompareTo(endDate) <= 0; dt = dt.AddDays(1))
            {
                DateFilter dateFilter = new DateFilter();
                dateFilter.SetDateFilter(dt, GetEndDate(dt), DateFilterType.DateRange);

                if (isEventDataSelected)
                {
                    List<Reports.ReportDataModel> eventItems = (from model in this.mReportHandler.ParsedADXRecords
                                                                join eventItem in EventsFilter.INSTANCE.EventsList on model.ID equals eventItem.ID
                                                                select new { model, eventFilterItem = eventItem } into a
                                                                where a.eventFilterItem.Selected && (a.model.RecordCategory == DataTypeEnum.Event || a.model.RecordCategory == DataTypeEnum.USBInfo) && a.model.ActualDateTime >= dateFilter.FromDate && a.model.ActualDateTime <= dateFilter.ToDate
                                                                select a.model).ToList();

                    fields.AddRange(eventItems);
                    eventItems.Clear();
                }

                if (isSensorDataSelected)
                {
                    List<Reports.ReportDataModel> senItems = (from model in this.mReportHandler.ParsedADXRecords
                                                              join senItem in SensorsFilter.INSTANCE.SensorsList on model.ID equals senItem.Number
                                                              select new { model, senFilterItem = senItem } into a
                                                              where a.senFilterItem.Selected && a.model.RecordCategory == DataTypeEnum.Sensor && a.model.ActualDateTime >= dateFilter.FromDate && a.model.ActualDateTime <= dateFilter.ToDate
                                                              select a.model).ToList();
                    fields.AddRange(senItems);
                    senItems.Clear();

                }

                if (fields.Count > 0)
                {

                    fields = fields.OrderBy(x => x.ActualDateTime).ToList();
                    pdfExport.WriteLineToPDF(" ");
                    pdfExport.WriteLineToPDF("New Day:  ".PadRight(25) + dt.ToString(dateFormat));
                    pdfExport.WriteLineToPDF(" ");

                    StringBuilder line = new StringBuilder();

                    // Each line is the time padded to 8 characters (blank for USBInfo records),
                    // then the content padded to 52, then value and unit. PadRight never
                    // truncates, so longer content shifts the value column.
                    foreach (var item in fields)
                    {
                        if (item.RecordCategory == DataTypeEnum.Event || item.RecordCategory == DataTypeEnum.Sensor)
                        {
                            line.Append(item.TimeStampAsString.PadRight(8));
                        }
                        else
                        {
                            line.Append("".PadRight(8));
                        }
                        line.Append(item.DataContent.PadRight(52));
                        line.Append(item.ValueContent + item.UnitContent);
                        pdfExport.WriteLineToPDF(line.ToString());
                        line.Clear();
                    }
                    fields.Clear();
                }
            }

            pdfExport.EndPDFFile();
            return true;
        }

        /// <summary>
        /// Writes the file path, with backslashes turned into forward slashes, and the file details
        /// as labels padded to 41 characters. The lines go to the PDF and, when a writer is given,
        /// also to that writer.
        /// </summary>
        private void WriteFileInformationToPDF(PDFExport pdfExport, StreamWriter streamWriter)
        {
            var dateFormat = Members.DateUnit == Renritia.Common.Enumerations.Date.American ? "MM/dd/yyyy hh:mm" : "dd/MM/yyyy hh:mm";
            pdfExport.WriteLineToPDF("File Name:           " + this.mReportHandler.CurrentFilePath.Replace("\\", "/"));
            pdfExport.WriteLineToPDF("Model Number:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.ModelNumber);
            pdfExport.WriteLineToPDF("Tractor ID:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.TrailerID);
            pdfExport.WriteLineToPDF("Unit Serial Number:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.UnitSerialNumber);
            pdfExport.WriteLineToPDF("Micro Serial Number:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.MicroSerialNumber);
            pdfExport.WriteLineToPDF("Micro Software Revision:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.SoftwareRevision);
            pdfExport.WriteLineToPDF("Extraction Method:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.ExtractionMethod);
            pdfExport.WriteLineToPDF("Extraction Time:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.ExtractionDate.ToString(dateFormat));

            if (streamWriter != null)
            {
                streamWriter.WriteLine("File Name:           " + this.mReportHandler.CurrentFilePath.Replace("\\", "/"));
                streamWriter.WriteLine("Model Number:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.ModelNumber);
                streamWriter.WriteLine("Tractor ID:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.TrailerID);
                streamWriter.WriteLine("Unit Serial Number:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.UnitSerialNumber);
                streamWriter.WriteLine("Micro Serial Number:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.MicroSerialNumber);
                streamWriter.WriteLine("Micro Software Revision:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.SoftwareRevision);
                streamWriter.WriteLine("Extraction Method:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.ExtractionMethod);
                streamWriter.WriteLine("Extraction Time:".PadRight(41) + this.mReportHandler.CurrentADXFileInfo.ExtractionDate.ToString(dateFormat));
            }
        }
    }
}
