/*
 * Backs the monitor screen. The constructor queues a background load that fills the per-tab
 * parameter lists from the monitor service, then starts a periodic loop on the dispatcher. Each
 * tick either fills the selected tab with random demo values or starts a BackgroundWorker that
 * reads copies of the tab's parameters from the controller; its completion handler writes
 * formatted values with units back onto the bound items. The same handler keeps a rolling history
 * of graph samples and, while recording is on, appends a CSV row. Selecting a tab must come first,
 * because InitializeGraph, run from the SelectedTabItem setter, attaches the worker's handlers.
 */
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;
using VELNOLOR.Helpers;
using VELNOLOR.Models;
using VELNOLOR.SimpleChildWindow;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Syncfusion.Data.Extensions;
using Syncfusion.UI.Xaml.Charts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Renritia.CANManager;
using Renritia.Common;
using Application = System.Windows.Application;
using Color = System.Windows.Media.Color;

namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// The base constructor receives the page title from resources. All shared mutable state lives
    /// in fields, so the order of calls described on each method matters.
    /// </summary>
    public class MonitorViewModel : _VELNOLORBaseViewModel
    {
        #region Private members

        /// <summary>
        /// Assigned in the constructor only after the BLANK_MODEL early return, so on that path
        /// both services stay null.
        /// </summary>
        private readonly IMonitorService _monitorService;
        private readonly IFileService _fileService;

        /// <summary>
        /// Obtained once in Init_MonitorView from CANDriver.GetInstance for the device chosen on
        /// the configured CAN channel, and used here only to read alarms.
        /// </summary>
        private CANDriver canDriver;

        #endregion

        #region Commands

        /// <summary>
        /// Backing fields for the lazily created commands below; each property builds its
        /// RelayCommand on first read and then returns the same instance.
        /// </summary>
        private ICommand _downloadCommand;
        private ICommand _openCommand;
        private ICommand _saveCommand;
        private ICommand _unCheckedCustomCommand;
        private ICommand _unloadedCommand;
        private ICommand _startStopGraphCommnad;
        private ICommand _recordCommand; 

        #endregion

        #region Properties

        /// <summary>
        /// The HVAC, PU, DPF, DC and CAH lists are filled from a pool thread in PerformLoadingTask
        /// under _rowLock, and Init_MonitorView registers them for cross-thread collection
        /// synchronization.
        /// </summary>
        public ObservableCollection<ExtendedParameter> HVACParameterList { get; private set; } = new ObservableCollection<ExtendedParameter>();
        public ObservableCollection<ExtendedParameter> PowerUnitParameterList { get; private set; } = new ObservableCollection<ExtendedParameter>();
        public ObservableCollection<ExtendedParameter> DPFParameterList { get; private set; } = new ObservableCollection<ExtendedParameter>();
        public ObservableCollection<ExtendedParameter> DiagnosticCodeParameterList { get; private set; } = new ObservableCollection<ExtendedParameter>();
        /// <summary>
        /// Rebuilt by LoadAlarmsTabData, with current alarms first and previous alarms after them.
        /// </summary>
        public ObservableCollection<AlarmInfo> AlarmsList { get; private set; } = new ObservableCollection<AlarmInfo>(); 

        /// <summary>
        /// Holds copies of every Custom-flagged parameter from the other lists, with Record
        /// cleared; RefreshCustomView rebuilds it only while the CV tab is selected.
        /// </summary>
        public ObservableCollection<ExtendedParameter> CVParameterList { get; private set; } = new ObservableCollection<ExtendedParameter>();
        public ObservableCollection<ExtendedParameter> CAHParameterList { get; private set; } = new ObservableCollection<ExtendedParameter>();

        #region Record Properties

        /// <summary>
        /// The setter does not target HVAC directly: UpdateRecordDetails reads the selected tab and
        /// applies that tab's own flag, so this value reaches the HVAC list only while the HVAC tab
        /// is selected.
        /// </summary>
        private bool _selectAllRecordHVAC = true;
        public bool SelectAllRecordHVAC
        {
            get => _selectAllRecordHVAC;
            set
            {
                Set(ref _selectAllRecordHVAC, value);
                UpdateRecordDetails();
            }
        }

        /// <summary>
        /// Same pattern as the record flags: UpdateCustomDetails applies the flag that belongs to
        /// the selected tab, so this affects HVAC items only while that tab is shown.
        /// </summary>
        private bool _selectAllCustomHVAC;
        public bool SelectAllCustomHVAC
        {
            get => _selectAllCustomHVAC;
            set
            {
                Set(ref _selectAllCustomHVAC, value);
                UpdateCustomDetails();
            }
        }

        /// <summary>
        /// Starts true like the other record select-all flags, though no list is touched until the
        /// setter runs with the matching tab selected.
        /// </summary>
        private bool _selectAllRecordPowerUnit = true;
        public bool SelectAllRecordPowerUnit
        {
            get => _selectAllRecordPowerUnit;
            set
            {
                Set(ref _selectAllRecordPowerUnit, value);
                UpdateRecordDetails();
            }
        }

        /// <summary>
        /// Pushed to the PU list through UpdateCustomDetails only when the PU tab is the selected
        /// one.
        /// </summary>
        private bool _selectAllCustomPowerUnit;
        public bool SelectAllCustomPowerUnit
        {
            get => _selectAllCustomPowerUnit;
            set
            {
                Set(ref _selectAllCustomPowerUnit, value);
                UpdateCustomDetails();
            }
        }

        /// <summary>
        /// Applied to every DPF item's Record flag when set while the DPF tab is selected.
        /// </summary>
        private bool _selectAllRecordDPF = true;
        public bool SelectAllRecordDPF
        {
            get => _selectAllRecordDPF;
            set
            {
                Set(ref _selectAllRecordDPF, value);
                UpdateRecordDetails();
            }
        }

        /// <summary>
        /// Applied to every CAH item's Record flag when set while the CAH tab is selected.
        /// </summary>
        private bool selectAllCAHRecords = true;
        public bool SelectAllCAHRecords
        {
            get => selectAllCAHRecords;
            set
            {
                Set(ref selectAllCAHRecords, value);
                UpdateRecordDetails();
            }
        }

        /// <summary>
        /// Applied to every CAH item's Custom flag when set while the CAH tab is selected;
        /// RemoveAllCustomViewParameters also resets it.
        /// </summary>
        private bool selectAllCAHCustom;
        public bool SelectAllCAHCustom
        {
            get => selectAllCAHCustom;
            set
            {
                Set(ref selectAllCAHCustom, value);
                UpdateCustomDetails();
            }
        }

        /// <summary>
        /// Applied to every DPF item's Custom flag when set while the DPF tab is selected.
        /// </summary>
        private bool _selectAllCustomDPF;
        public bool SelectAllCustomDPF
        {
            get => _selectAllCustomDPF;
            set
            {
                Set(ref _selectAllCustomDPF, value);
                UpdateCustomDetails();
            }
        }

        /// <summary>
        /// Applied to every DC item's Custom flag when set while the DC tab is selected.
        /// </summary>
        private bool _selectAllCustomDiagnosticCode;
        public bool SelectAllCustomDiagnosticCode
        {
            get => _selectAllCustomDiagnosticCode;
            set
            {
                Set(ref _selectAllCustomDiagnosticCode, value);
                UpdateCustomDetails();
            }
        }
        /// <summary>
        /// Applied to every DC item's Record flag when set while the DC tab is selected.
        /// </summary>
        private bool _selectAllRecordDiagnosticCode;
        public bool SelectAllRecordDiagnosticCode
        {
            get => _selectAllRecordDiagnosticCode;
            set
            {
                Set(ref _selectAllRecordDiagnosticCode, value);
                UpdateRecordDetails();
            }
        }

        /// <summary>
        /// On the CV tab this sets Record on the copies held in CVParameterList.
        /// </summary>
        private bool _selectAllRecordCustomView;
        public bool SelectAllRecordCustomView
        {
            get => _selectAllRecordCustomView;
            set
            {
                Set(ref _selectAllRecordCustomView, value);
                UpdateRecordDetails();
            }
        }

        /// <summary>
        /// Acts as a one-shot trigger: setting it true on the CV tab clears the custom view, and
        /// RemoveAllCustomViewParameters sets it back to false.
        /// </summary>
        private bool _selectAllRemoveCustomView;
        public bool SelectAllRemoveCustomView
        {
            get => _selectAllRemoveCustomView;
            set
            {
                Set(ref _selectAllRemoveCustomView, value);
                UpdateCustomDetails();                
            }
        }

        #endregion

        #region Graph properties

        /// <summary>
        /// The displayed text also serves as the record state: OnRecordCommandInvoked compares it
        /// with the Start and Stop resource strings to decide what to do.
        /// </summary>
        private string _recordButtonContent;
        public string RecordButtonContent
        {
            get => _recordButtonContent;
            set => Set(ref _recordButtonContent, value);
        }

        /// <summary>
        /// Switched between the Start and Stop graph resource strings by
        /// OnStartStopGraphCommnadInvoked and InitializeGraph.
        /// </summary>
        private string _graphButtonContent;
        public string GraphButtonContent
        {
            get => _graphButtonContent;
            set => Set(ref _graphButtonContent, value);
        }

        public ICommand StartStopGraphCommnad => _startStopGraphCommnad ?? (_startStopGraphCommnad = new RelayCommand(OnStartStopGraphCommnadInvoked));
        public ICommand UnloadedCommand => _unloadedCommand ?? (_unloadedCommand = new RelayCommand(OnUnloadCommandInvoked));
        public ICommand OpenCommand => _openCommand ?? (_openCommand = new RelayCommand(OnOpenCommandInvoked));
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(OnSaveCommandInvoked));
        public ICommand RecordCommand => _recordCommand ?? (_recordCommand = new RelayCommand(OnRecordCommandInvoked));
        /// <summary>
        /// The command parameter is the unchecked item; RefreshCustomView removes it from the
        /// custom view only while the CV tab is selected.
        /// </summary>
        public ICommand UnCheckedCustomCommand => _unCheckedCustomCommand ?? (_unCheckedCustomCommand = new RelayCommand<object>(OnUnCheckedCustomCommandInvoked));

        private ICommand mUnCheckedCustomViewGraphCommand;
        /// <summary>
        /// Mirrors a graph checkbox change on a CV copy back onto the matching source parameter.
        /// </summary>
        public ICommand UnCheckedCustomViewGraphCommand => mUnCheckedCustomViewGraphCommand ?? (mUnCheckedCustomViewGraphCommand = new RelayCommand<object>(OnUnCheckedCVGraphCommandInvoked));

        /// <summary>
        /// Replaced by a new dialog in every open, save and record action; only the save and record
        /// dialogs get the FileOk name check.
        /// </summary>
        private FileDialog _fileDialog;
        private const string RECORD_FILTER = "Log Files (*.csv)|*.csv";
        /// <summary>
        /// Raw service results kept from PerformLoadingTask; the bound lists hold ExtendedParameter
        /// wrappers built from them.
        /// </summary>
        private IEnumerable<VELNOLOR.Core.Models.Parameter> hvac_data;
        private IEnumerable<VELNOLOR.Core.Models.Parameter> powerUnit_data;
        private IEnumerable<VELNOLOR.Core.Models.Parameter> dpf_data;
        private IEnumerable<VELNOLOR.Core.Models.Parameter> diagnostic_data;
        private IEnumerable<VELNOLOR.Core.Models.Parameter> cah_data;
        /// <summary>
        /// Set when the record dialog is confirmed; RecordParams appends every row and header block
        /// to this path.
        /// </summary>
        private string RecordFilenamePath;
        /// <summary>
        /// Ticks every 1000 ms only to refresh the elapsed-time text; data rows are written from
        /// the worker's completion, not from this timer.
        /// </summary>
        private System.Timers.Timer recordTimer;
        /// <summary>
        /// Set once when recording starts and not reset on resume, so the displayed elapsed time
        /// counts from that start, including paused spans.
        /// </summary>
        private DateTime mRecordDateTime;
        /// <summary>
        /// Volatile because DoWork reads it on a pool thread while the record and pause commands
        /// change it on the UI thread.
        /// </summary>
        private volatile bool mIsRecordingStarted;
        private bool mIsPauseRecordVisible;
        private bool mIsStartRecordVisible = true;
        /// <summary>
        /// Like the record button text, this text doubles as the pause state that
        /// OnPauseCommandInvoked compares against.
        /// </summary>
        private string mPauseRecordContent = Properties.Resources.Button_Record_Pause;
        public bool IsPauseRecordVisible
        {
            get => mIsPauseRecordVisible;
            set => Set(ref mIsPauseRecordVisible, value);
        }

        public bool IsStartRecordVisible
        {
            get => mIsStartRecordVisible;
            set => Set(ref mIsStartRecordVisible, value);
        }

        private ICommand mPauseRecordCommand;
        public ICommand PauseRecordCommand => mPauseRecordCommand ?? (mPauseRecordCommand = new RelayCommand(OnPauseCommandInvoked));

        public string PauseRecordContent
        {
            get => mPauseRecordContent;
            set => Set(ref mPauseRecordContent, value);
        }

        /// <summary>
        /// Pushes the selected tab's record select-all flag onto that tab's list. The tab name is
        /// upper-cased, so a tab named "pu" matches "PU". SD and unknown tabs change nothing.
        /// </summary>
        private void UpdateRecordDetails()
        {
            if (_selectedTabItem == null) return;

            var tabName = _selectedTabItem.Name.ToUpper();
            switch (tabName)
            {
                case "HVAC":
                    UpdateParamters(this.HVACParameterList, _selectAllRecordHVAC, MonitorCheckBoxType.Record);
                    break;
                case "PU":
                    UpdateParamters(this.PowerUnitParameterList, _selectAllRecordPowerUnit, MonitorCheckBoxType.Record);
                    break;
                case "DPF":
                    UpdateParamters(this.DPFParameterList, _selectAllRecordDPF, MonitorCheckBoxType.Record);
                    break;
                case "CV":
                    //Update record for all the parameters which are in custom view
                    UpdateParamters(this.CVParameterList, _selectAllRecordCustomView, MonitorCheckBoxType.Record);
                    break;
                case "DC":
                    UpdateParamters(this.DiagnosticCodeParameterList, _selectAllRecordDiagnosticCode, MonitorCheckBoxType.Record);
                    break;
                case "CAH":
                    UpdateParamters(this.CAHParameterList, selectAllCAHRecords, MonitorCheckBoxType.Record);
                    break;
                case "SD":
                    break;
                default:
                    break;
            }
        }        

        /// <summary>
        /// Custom counterpart of UpdateRecordDetails. On the CV tab it does not set flags; it runs
        /// RemoveAllCustomViewParameters, which acts only when SelectAllRemoveCustomView is true.
        /// </summary>
        private void UpdateCustomDetails()
        {
            var tabName = _selectedTabItem.Name.ToUpper();
            switch (tabName)
            {
                case "HVAC":
                    UpdateParamters(this.HVACParameterList, _selectAllCustomHVAC, MonitorCheckBoxType.Custom);
                    break;
                case "PU":
                    UpdateParamters(this.PowerUnitParameterList, _selectAllCustomPowerUnit, MonitorCheckBoxType.Custom);
                    break;
                case "DPF":
                    UpdateParamters(this.DPFParameterList, _selectAllCustomDPF, MonitorCheckBoxType.Custom);
                    break;
                case "CV":
                    RemoveAllCustomViewParameters();
                    break;
                case "DC":
                    UpdateParamters(this.DiagnosticCodeParameterList, _selectAllCustomDiagnosticCode, MonitorCheckBoxType.Custom);
                    break;
                case "CAH":
                    UpdateParamters(this.CAHParameterList, selectAllCAHCustom, MonitorCheckBoxType.Custom);
                    break;
                case "SD":
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Clears the custom view and the Custom flags on the HVAC, PU, DPF and CAH lists.
        /// </summary>
        private void RemoveAllCustomViewParameters()
        {
            if(this.SelectAllRemoveCustomView == false) { return; }
            CVParameterList.Clear();
            // This must come before the setters below. Each of those setters re-enters
            // UpdateCustomDetails, which, on the CV tab, calls this method again; with the flag
            // already false, each nested call returns at the first check instead of clearing
            // again.
            SelectAllRemoveCustomView = false;
            SelectAllCustomHVAC = false;
            SelectAllCustomPowerUnit = false;
            SelectAllCustomDPF = false;
            SelectAllCAHCustom = false;
            // The per-item flags are cleared directly, because the select-all setters above only
            // affect the CV list while CV is the selected tab.
            HVACParameterList?.ForEach(x => x.Custom = false);
            PowerUnitParameterList?.ForEach(x => x.Custom = false);
            DPFParameterList?.ForEach(x => x.Custom = false);
            CAHParameterList?.ForEach(x => x.Custom = false);
        }

        /// <summary>
        /// Writes the same value to Custom or Record on every item of the given list; any other
        /// checkType value leaves the list untouched.
        /// </summary>
        private void UpdateParamters(ObservableCollection<ExtendedParameter> parameters, bool isChecked, MonitorCheckBoxType checkType)
        {
            if (checkType == MonitorCheckBoxType.Custom)
            {
                foreach (var parameter in parameters)
                {
                    parameter.Custom = isChecked;
                }
            }
            else if (checkType == MonitorCheckBoxType.Record)
            {
                foreach (var parameter in parameters)
                {
                    parameter.Record = isChecked;
                }                
            }
        }

        /// <summary>
        /// A Start label opens the save dialog through InitiateRecording. A Stop label halts the
        /// elapsed timer and clears the recording flag. With the flag cleared, the next DoWork
        /// gathers only the current tab, and no further rows are written.
        /// </summary>
        private void OnRecordCommandInvoked()
        {
            if (RecordButtonContent == Properties.Resources.Button_Record_Start)
            {
                InitiateRecording();
            }
            else if(RecordButtonContent == Properties.Resources.Button_Record_Stop)
            {
                recordTimer.Stop();
                mIsRecordingStarted = false;
                RecordButtonContent = Properties.Resources.Button_Record_Start;
                IsPauseRecordVisible = false;                
            }
        }

        /// <summary>
        /// Asks for a CSV path, resets the elapsed-time and file-size display, and creates or
        /// truncates the file before rows arrive. If the user cancels, no recording state changes.
        /// </summary>
        private void InitiateRecording()
        {
            if (!Directory.Exists(RECORD_FOLDER_PATH))
            {
                Directory.CreateDirectory(RECORD_FOLDER_PATH);
            }
            _fileDialog = new SaveFileDialog();
            _fileDialog.InitialDirectory = RECORD_FOLDER_PATH;
            _fileDialog.Filter = RECORD_FILTER;         
            // The "yyyyMMddTHHmmss" stamp is 15 characters, so the default name is 7 + 15 = 22
            // characters before ".csv", within the 25-character limit ValidateFileName enforces.
            _fileDialog.FileName = "Record_" + System.DateTime.Now.ToString("yyyyMMddTHHmmss") + ".csv";            
            // If the name is too long, the handler cancels FileOk, which keeps the dialog open
            // instead of returning true.
            _fileDialog.FileOk += ValidateFileName;
            var result = _fileDialog.ShowDialog(ShellWindow);
            // ShowDialog returns bool?, and recording starts only when the user confirms; false
            // and null both skip.
            if (result != null && result == true)
            {
                mIsRecordingStarted = true;
                RecordButtonContent = Properties.Resources.Button_Record_Stop;
                IsPauseRecordVisible = true;
                RecordFilenamePath = _fileDialog.FileName;
                ModelInfoViewModel.IsCurrentFileVisible = true;
                ModelInfoViewModel.CurrentFile = RecordFilenamePath;
                ModelInfoViewModel.IsElapsedTimeVisible = true;
                ModelInfoViewModel.ElapsedTime = "0:0";
                ModelInfoViewModel.FileSize = "0";
                PauseRecordContent = Properties.Resources.Button_Record_Pause;
                // The -1 sentinel makes the first RecordParams call write the header block
                // whatever the parameter count is.
                prevRecordParamsCount = -1;
                mRecordDateTime = DateTime.Now;
                recordTimer.Start();
                //create file here itself
                // Replaces a file the user agreed to overwrite; written in UTF-16, as RecordParams appends its rows.
                FileStream fs = new FileStream(RecordFilenamePath, FileMode.Create);
                StreamWriter sw = new StreamWriter(fs, UnicodeEncoding.Unicode);
                // The file starts with a single empty line, and the first header block from
                // RecordParams follows it.
                sw.WriteLine("");
                sw.Close();
                fs.Close();
            }

        }

        /// <summary>
        /// Runs on a pool thread (no SynchronizingObject is set). Hours are shown only when
        /// non-zero, and no field is zero-padded: 65 s gives "1:5", and 1 h 5 min 7 s gives
        /// "1:5:7".
        /// </summary>
        private void RecordTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string elapsed = string.Empty;
            DateTime dtNow = DateTime.Now;
            var elapsedTime = dtNow.Subtract(mRecordDateTime);

            if(elapsedTime.Hours > 0)
            {
                elapsed = elapsedTime.Hours.ToString() + ":";
            }

            elapsed += elapsedTime.Minutes.ToString() + ":" + elapsedTime.Seconds.ToString();

            this.ModelInfoViewModel.ElapsedTime = elapsed;
        }

        #endregion
        private void OnUnCheckedCustomCommandInvoked(object param) => RefreshCustomView(param);
        /// <summary>
        /// Looks up the source item by ParameterType and Name and copies the CV copy's
        /// IsGraphSelected onto it. Types other than HVAC, PU, DPF and CAH match nothing, so their
        /// sources keep their value.
        /// </summary>
        private void OnUnCheckedCVGraphCommandInvoked(object param)
        {
            if (param == null) { return; }
            var removeParam = param as ExtendedParameter;
            if(removeParam == null) { return; }
            ExtendedParameter monitorParameterTypeValue = null;
            if (removeParam.ParameterType == ParameterType.HVAC.ToString())
            {
                monitorParameterTypeValue = HVACParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
            }
            else if (removeParam.ParameterType == ParameterType.PU.ToString())
            {
                monitorParameterTypeValue = PowerUnitParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
            }
            else if (removeParam.ParameterType == ParameterType.DPF.ToString())
            {
                monitorParameterTypeValue = DPFParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
            }
            else if (removeParam.ParameterType == ParameterType.CAH.ToString())
            {
                monitorParameterTypeValue = CAHParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
            }

            if (monitorParameterTypeValue != null) { monitorParameterTypeValue.IsGraphSelected = removeParam.IsGraphSelected; }
        }

        /// <summary>
        /// SafeFileName (the name without folder) is only shown as the current file; the full path
        /// is what gets parsed.
        /// </summary>
        private void OnOpenCommandInvoked()
        {
            _fileDialog = new OpenFileDialog();
            _fileDialog.InitialDirectory = Monitor_FilePath;
            _fileDialog.Filter = DefaultVELNOLORConstants.Monitor_File_FILTER_TYPE;
            var result = _fileDialog.ShowDialog(ShellWindow);
            if (result != null && result == true)
            {
                CurrentFileName = _fileDialog.SafeFileName;
                GetMonitorFile(_fileDialog.FileName);                
            }
        }

        /// <summary>
        /// Proposes "Monitor_Prefs_" plus unpadded year, month and day, which is 22 to 24
        /// characters and stays within the 25-character check.
        /// </summary>
        private void OnSaveCommandInvoked()
        {
            //create the file name 
            string fileName = $"Monitor_Prefs_{DateTime.Now.Year.ToString()}_{DateTime.Now.Month.ToString()}_{DateTime.Now.Day.ToString()}";

            _fileDialog = new SaveFileDialog();
            _fileDialog.InitialDirectory = Monitor_FilePath;
            _fileDialog.Filter = DefaultVELNOLORConstants.Monitor_File_FILTER_TYPE;
            _fileDialog.FileName = fileName;
            _fileDialog.FileOk += ValidateFileName;
            var result = _fileDialog.ShowDialog(ShellWindow);
            if (result != null && result == true)
            {
                SaveMonitorFile(_fileDialog.FileName);
            }
        }

        /// <summary>
        /// Trim removes every leading or trailing character found in the extension, not the
        /// extension as a suffix. For "Record_x.csv" the counted part is "Record_x", 8 characters.
        /// The sender is cast to SaveFileDialog, so this handler is attached only to save dialogs.
        /// </summary>
        private void ValidateFileName(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FileInfo file = new FileInfo((sender as SaveFileDialog).FileName);

            if (file.Name.Trim(file.Extension.ToCharArray()).Length > 25)
            {
                e.Cancel = true;
                MessageBox.Show("File Name should not exceed 25 characters.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Saves one entry per parameter in the order HVAC, PU, DC, DPF, CAH. The CV list is not
        /// saved, because it is rebuilt from the saved Custom flags.
        /// </summary>
        private void SaveMonitorFile(string fileName)
        {
            List<MonitorPreferencesModel> paramList = new List<MonitorPreferencesModel>();
            GetParameters(ref paramList, HVACParameterList);
            GetParameters(ref paramList, PowerUnitParameterList);
            GetParameters(ref paramList, DiagnosticCodeParameterList);
            GetParameters(ref paramList, DPFParameterList);
            GetParameters(ref paramList, CAHParameterList);

            var result = _fileService.Save_Monitor_Configurations(fileName, paramList);
            if (result)
            {
                MessageBox.Show(Renritia.Common.Resources.MessageResource.SaveSuccesfullMessage + Environment.NewLine + "Path: " + fileName, ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Error on saving the File", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Applies a preferences file onto the already loaded lists; a null result from the file
        /// service leaves every flag untouched.
        /// </summary>
        private void GetMonitorFile(string fileName)
        {
            var details = _fileService.Get_Monitor_Configurations(fileName);
            if (details == null)
            {
                MessageBox.Show("Invalid File", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Each setter applies to the selected tab's own list, so the shown tab's record and
            // custom checks are cleared before the file's values are written.
            SelectAllRecordHVAC = false;
            SelectAllCustomHVAC = false;
            SelectAllRecordPowerUnit = false;
            SelectAllCustomPowerUnit = false;
            SelectAllRecordDiagnosticCode = false;
            SelectAllCustomDiagnosticCode = false;
            SelectAllRecordDPF = false;
            SelectAllCustomDPF = false;
            SelectAllRecordCustomView = false;
            SelectAllRemoveCustomView = false;

            try
            {
                // Any exception from an entry ends the loop, and entries applied before it keep
                // their new values.
                foreach (var paramDetails in details) { FindParameter(paramDetails); }

                // Rebuilds the custom view from the newly loaded Custom flags, which has an effect
                // only when the CV tab is selected.
                RefreshCustomView(null);
                UpdateModelInfoDetails(true);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Searches HVAC, PU, DC, DPF and CAH in that order, and the first list holding the name
        /// wins. SingleOrDefault throws if one list holds the name twice; GetMonitorFile catches
        /// that. Names found in no list are ignored.
        /// </summary>
        private void FindParameter(MonitorPreferencesModel paramDetails)
        {            
            ExtendedParameter parameterValue = null;
            parameterValue = HVACParameterList.SingleOrDefault(x => x.Name == paramDetails.Name);
            if (parameterValue == null)
            {
                parameterValue = PowerUnitParameterList.SingleOrDefault(x => x.Name == paramDetails.Name);
            }
            if (parameterValue == null)
            {
                parameterValue = DiagnosticCodeParameterList.SingleOrDefault(x => x.Name == paramDetails.Name);
            }
            if (parameterValue == null)
            {
                parameterValue = DPFParameterList.SingleOrDefault(x => x.Name == paramDetails.Name);
            }
            if (parameterValue == null)
            {
                parameterValue = CAHParameterList.SingleOrDefault(x => x.Name == paramDetails.Name);
            }

            if (parameterValue != null)
            {
                parameterValue.Record = paramDetails.Record;
                parameterValue.Custom = paramDetails.Custom;
                // GraphName carries the color text that GetParameters stored with Color.ToString,
                // which ColorConverter parses back into a Color.
                parameterValue.GraphColor = (Color)ColorConverter.ConvertFromString(paramDetails.GraphName);
                parameterValue.IsGraphSelected = paramDetails.GraphSelected;
            }
        }

        /// <summary>
        /// Maps each parameter to a preferences entry, storing the graph color as its string form
        /// in GraphName.
        /// </summary>
        private void GetParameters(ref List<MonitorPreferencesModel> paramList, IList<ExtendedParameter> configParameterList)
        {
            MonitorPreferencesModel paramDetails;
            foreach (var parameter in configParameterList)
            {
                paramDetails = new MonitorPreferencesModel
                {
                    Name = parameter.Name,
                    Record = parameter.Record,
                    Custom = parameter.Custom,
                    GraphName = parameter.GraphColor.ToString(),
                    GraphSelected = parameter.IsGraphSelected
                };

                paramList.Add(paramDetails);
            }
        }

        #region Constructor

        /// <summary>
        /// Init_ControllerInfo(false) runs first so the connection state and model id are known. A
        /// connected controller on BLANK_MODEL hides open, save and record and returns before
        /// services, timer or lists are set up. Otherwise the constructor prepares the preferences
        /// folder, the elapsed timer and the view, then queues the parameter load.
        /// </summary>
        public MonitorViewModel(IMonitorService monitorService, IFileService fileService)
            : base(Properties.Resources.MonitorPageTitle)
        {
            Init_ControllerInfo(false);
            if (ModelInfoViewModel.IsControllerConnetced && ModelMappingID == (int)Renritia.Common.Data.SystemConfigData.ModelMappingId.BLANK_MODEL)
            {
                ModelInfoViewModel.IsOpenButtonVisible = false;
                ModelInfoViewModel.IsSaveButtonVisible = false;
                IsStartRecordVisible = false;
                //App is moved to BLANKMODEL model. In Monitor and others screen it throws lot of exception. So don't process further
                MessageBox.Show("BLANKMODEL is set on controller. Please change the model using system setup and try again.", "System Information", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            _monitorService = monitorService;
            _fileService = fileService;

            // Creates the preferences folder before the open and save dialogs use it as their
            // initial directory.
            _fileService.CreateDirIfNotExists(Monitor_FilePath);

            recordTimer = new System.Timers.Timer();
            recordTimer.Interval = 1000;
            recordTimer.Elapsed += RecordTimer_Elapsed;

            Init_MonitorView();

            //load it only if device is connected
            if (ModelMappingID != (int)Renritia.Common.Data.SystemConfigData.ModelMappingId.BLANK_MODEL)
            {
                // Queued to the thread pool so the constructor returns before the service calls
                // and controller reads in PerformLoadingTask.
                ThreadPool.QueueUserWorkItem(PerformLoadingTask);
            }
        }

        #endregion

        /// <summary>
        /// Redirects the shell's shared Open and Save buttons to the preference file commands and
        /// hides refresh and reset on this screen.
        /// </summary>
        public override void Init_ButtonActions()
        {
            ModelInfoViewModel.IsRefeshButtonVisible = false;
            ModelInfoViewModel.IsResetButtonVisible = false;
            ModelInfoViewModel.SaveCommand = SaveCommand;
            ModelInfoViewModel.OpenCommand = OpenCommand;
            ModelInfoViewModel.OpenButtonText = "Open pref";
            ModelInfoViewModel.SaveButtonText = "Save pref";
        }

        /// <summary>
        /// Resets the button labels, gets the CAN driver once, empties every list and recreates
        /// three chart collections. It runs before PerformLoadingTask adds rows from a pool thread.
        /// </summary>
        public void Init_MonitorView()
        {
            GraphButtonContent = Properties.Resources.Button_Graph_Start;
            RecordButtonContent = Properties.Resources.Button_Record_Start;

            if (canDriver == null)
            {
                UNICAN.DeviceType selectedDevice = Utility.GetSelectedDevice(Members.CANChannel);
                canDriver = CANDriver.GetInstance(selectedDevice);
            }

            Init_ControllerInfo(true);
            HVACParameterList.Clear();
            PowerUnitParameterList.Clear();
            DPFParameterList.Clear();
            DiagnosticCodeParameterList.Clear();
            CAHParameterList.Clear();
            AlarmsList.Clear();
            CVParameterList.Clear();

            #region threading
            {
                // Lets WPF bindings accept changes made on other threads to these collections,
                // provided writers hold _rowLock, as PerformLoadingTask and LoadAlarmsTabData do.
                BindingOperations.EnableCollectionSynchronization(HVACParameterList, _rowLock);
                BindingOperations.EnableCollectionSynchronization(PowerUnitParameterList, _rowLock);
                BindingOperations.EnableCollectionSynchronization(DPFParameterList, _rowLock);
                BindingOperations.EnableCollectionSynchronization(CAHParameterList, _rowLock);
                BindingOperations.EnableCollectionSynchronization(DiagnosticCodeParameterList, _rowLock);
                BindingOperations.EnableCollectionSynchronization(AlarmsList, _rowLock);
            } 
            #endregion

            // Only the HVAC, PU and DPF collections are recreated; the CV and CAH collections keep
            // their instances.
            HVACChartSeries = new ChartSeriesCollection();
            PowerUnitChartSeries = new ChartSeriesCollection();
            DPFChartSeries = new ChartSeriesCollection();
        }

        /// <summary>
        /// Loads the parameter lists on a pool thread, then starts the refresh loop. A negative
        /// model id returns only from the inner lambda, so StartLiveDataDrawGraph still runs
        /// afterwards.
        /// </summary>
        private async void PerformLoadingTask(object obj)
        {           
            await Task.Run(async () =>
            {
                Thread.Sleep(500);

                SetModels(_monitorService);
                Init_ControllerInfo(false);
                if (ModelMappingID < 0) { return; }
                SelectedModel = ModelMappingID;

                // The five lists are awaited one after another, each for the same model id.
                hvac_data = await _monitorService.GetHVACParamsList(ModelMappingID);
                powerUnit_data = await _monitorService.GetPowerUnitParamsList(ModelMappingID);
                dpf_data = await _monitorService.GetDPFParamsList(ModelMappingID);
                diagnostic_data = await _monitorService.GetDiagnosticCodeParamsList(ModelMappingID);
                cah_data = await _monitorService.GetCAHParamsList(ModelMappingID);

                // Saved graph colors are read from the temp settings file and passed to each
                // wrapper; DC items get null instead.
                var preferredGraphParameters = _fileService.Read<IList<PreferredGraphColor>>(VELNOLOR_Temp_FilePath, DefaultVELNOLORConstants.Temp_Preferred_Graph_Settings);

                lock (_rowLock)
                {
                    foreach (var data in hvac_data)
                    {
                        this.HVACParameterList.Add(new ExtendedParameter(data, preferredGraphParameters));
                    }
                    // The first two entries of each list start selected for graphing, so each of
                    // these lists needs at least two entries; fewer raises
                    // ArgumentOutOfRangeException inside the task.
                    HVACParameterList[0].IsGraphSelected = true;
                    HVACParameterList[1].IsGraphSelected = true;

                    foreach (var data in powerUnit_data)
                    {
                        this.PowerUnitParameterList.Add(new ExtendedParameter(data, preferredGraphParameters));
                    }
                    PowerUnitParameterList[0].IsGraphSelected = true;
                    PowerUnitParameterList[1].IsGraphSelected = true;

                    foreach (var data in dpf_data)
                    {
                        this.DPFParameterList.Add(new ExtendedParameter(data, preferredGraphParameters));
                    }
                    DPFParameterList[0].IsGraphSelected = true;
                    DPFParameterList[1].IsGraphSelected = true;

                    foreach (var data in cah_data)
                    {
                        // HEAT_PWR_FFH and CABIN_TEMP_FFH are kept only when the board is the new
                        // CCU board and ReadFFHInstalled returns true; otherwise they are skipped.
                        if (!ModelInfoViewModel.IsNewCCUBoard && (data.Name == "HEAT_PWR_FFH" || data.Name == "CABIN_TEMP_FFH")) { continue; }
                        else if (ModelInfoViewModel.IsNewCCUBoard && ControllerServiceInstance.ReadFFHInstalled() == false && (data.Name == "HEAT_PWR_FFH" || data.Name == "CABIN_TEMP_FFH")) { continue; }

                        CAHParameterList.Add(new ExtendedParameter(data, preferredGraphParameters));
                    }
                    CAHParameterList[0].IsGraphSelected = true;
                    CAHParameterList[1].IsGraphSelected = true;

                    foreach (var data in diagnostic_data)
                    {
                        DiagnosticCodeParameterList.Add(new ExtendedParameter(data, null));
                    }
                }
                // Runs after the lock is released; LoadAlarmsTabData takes _rowLock itself.
                LoadAlarmsTabData();
            });

            StartLiveDataDrawGraph(null);
        }

        /// <summary>
        /// Starts the periodic refresh on the dispatcher captured at construction. After unload the
        /// dispatcher is null and nothing starts. Each call makes a new CancellationTokenSource,
        /// and only the latest one can be cancelled through the field. PeriodicAsync is not
        /// awaited, so its exceptions stay in the returned task.
        /// </summary>
        private void StartLiveDataDrawGraph(object state)
        {
            try
            {
                dispatcher?.Invoke(() =>
                {
                    cancellationTokenSource = new CancellationTokenSource();
                    PeriodicAsync(async () =>
                    {
                        // A tick is skipped while RecordParams is writing, so recordParameters is
                        // not replaced under the writer.
                        if (!mIsRecordingParamsInProgress) { UpdateParameterData(); }
                    }, Helpers.DefaultVELNOLORConstants.Screen_Refresh_Rate, cancellationTokenSource.Token);
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The delay is started before the work, so ticks are spaced by the larger of interval and
        /// work time: with a 1000 ms interval, work taking 300 ms waits 700 ms more, and work
        /// taking 1500 ms is followed at once. The loop ends only when the awaited delay throws on
        /// cancellation or the work throws.
        /// </summary>
        public async static Task PeriodicAsync(Func<Task> taskFactory, int interval, CancellationToken cancellationToken = default)
        {
            while (true)
            {
                var delay = Task.Delay(interval, cancellationToken);
                await taskFactory();
                await delay;
            }
        }

        /// <summary>
        /// A new RelayCommand is built on every read of this property.
        /// </summary>
        public ICommand TabSelectionChangedCommand
        {
            get
            {
                return new RelayCommand(OnTabSelectionChanged);
            }
        }

        /// <summary>
        /// Restarts the refresh loop from a pool thread; StartLiveDataDrawGraph marshals the start
        /// onto the dispatcher.
        /// </summary>
        private void OnTabSelectionChanged()
        {
            ThreadPool.QueueUserWorkItem(StartLiveDataDrawGraph);
        }

        /// <summary>
        /// Kept as a plain string because DoWork runs on a pool thread, where reading TabItem.Name
        /// would fail WPF's thread check. A null tab leaves the last name in place.
        /// </summary>
        private string _selectedTabItemName;
        public string SelectedTabItemName
        {
            get { return _selectedTabItemName; }
        }

        private TabItem _selectedTabItem;
        /// <summary>
        /// Only a real change rebuilds the graph and cancels the running loop (in InitializeGraph),
        /// refreshes the custom view, and reloads alarms for the ALARMS tab.
        /// </summary>
        public TabItem SelectedTabItem
        {
            get => _selectedTabItem;
            set
            {
                if (value != null)
                {
                    _selectedTabItemName = value.Name;
                }

                if (_selectedTabItem != value)
                {
                    Set(ref _selectedTabItem, value);                 
                    InitializeGraph();
                    RefreshCustomView(null);
                    LoadData();
                }
            }
        }

        /// <summary>
        /// True when more than 10 parameters on the refreshed tab are graph-selected: 11 gives
        /// true, 10 gives false.
        /// </summary>
        private bool _maxLimitGraphSelection;
        public bool MaxLimitGraphSelection
        {
            get { return _maxLimitGraphSelection; }
            set { Set(ref _maxLimitGraphSelection, value); }
        }

        /// <summary>
        /// Compares the name case-sensitively, unlike the upper-cased checks elsewhere.
        /// </summary>
        private void LoadData()
        {
            if (SelectedTabItem.Name == "ALARMS")
            {
                LoadAlarmsTabData();
            }
        }

        private void LoadAlarmsTabData()
        {
            // Reads current and previous alarms synchronously through the CAN driver, on whichever
            // thread calls this.
            canDriver.ReadMonitorAlarms(out List<AlarmInfo> currentAlarm, out List<AlarmInfo> previousAlarm, true);

            lock (_rowLock)
            {
                // Cleared and refilled under the same lock the binding synchronization uses, so
                // the view never sees a half-built list from another thread.
                AlarmsList.Clear();

                foreach (AlarmInfo info in currentAlarm)
                {
                    AlarmsList.Add(info);
                }

                foreach (AlarmInfo info in previousAlarm)
                {
                    AlarmsList.Add(info);
                }
            }
        }

        private async void RefreshMonitorView()
        {           
            await Task.CompletedTask;         
        }

        /// <summary>
        /// Acts only on the CV tab. When given an ExtendedParameter, it removes that copy and
        /// clears Custom on its source, found by type and name. When given null or any other
        /// object, it rebuilds the whole custom view.
        /// </summary>
        private void RefreshCustomView(object param)
        {
            if (_selectedTabItem != null)
            {
                if (_selectedTabItem.Name.ToUpper() == "CV")
                {
                    if (param != null)
                    {
                        var removeParam = param as ExtendedParameter;
                        if (removeParam != null)
                        {
                            // Remove matches the given item, which is the CV copy bound to the
                            // unchecked row.
                            this.CVParameterList.Remove(removeParam);
                            ExtendedParameter monitorParameterTypeValue = null;
                            if (removeParam.ParameterType == ParameterType.HVAC.ToString())
                            {
                                monitorParameterTypeValue = HVACParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
                            }
                            else if (removeParam.ParameterType == ParameterType.PU.ToString())
                            {
                                monitorParameterTypeValue = PowerUnitParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
                            }
                            else if (removeParam.ParameterType == ParameterType.DPF.ToString())
                            {
                                monitorParameterTypeValue = DPFParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
                            }
                            else if (removeParam.ParameterType == ParameterType.CAH.ToString())
                            {
                                monitorParameterTypeValue = CAHParameterList.FirstOrDefault(x => x.Name == removeParam.Name);
                            }

                            if (monitorParameterTypeValue != null) { monitorParameterTypeValue.Custom = false; }
                            return;
                        }
                    }

                    // Rebuilt in the order HVAC, PU, DPF, DC, CAH, so the custom view groups
                    // parameters by source list.
                    this.CVParameterList.Clear();
                    AddParamtersToCustomView(HVACParameterList);
                    AddParamtersToCustomView(PowerUnitParameterList);
                    AddParamtersToCustomView(DPFParameterList);
                    AddParamtersToCustomView(DiagnosticCodeParameterList);
                    AddParamtersToCustomView(CAHParameterList);
                }
            }
        }

        /// <summary>
        /// Adds a copy of each Custom-flagged item with Record cleared. DoWork relies on that
        /// cleared flag when recording on the CV tab: CV items without Record are read for display,
        /// while the source tabs supply the recorded ones.
        /// </summary>
        private void AddParamtersToCustomView(IList<ExtendedParameter> parameterList)
        {
            if (parameterList != null && parameterList.Count > 0)
            {
                ExtendedParameter param;
                foreach (var parameter in parameterList)
                {
                    if (parameter.Custom)
                    {
                        param = parameter.GetCopy();
                        param.Record = false;
                        this.CVParameterList.Add(param);
                    }
                }
            }
        }
        
        private double _axisMax;
        public double AxisMax
        {
            get => _axisMax;
            set => Set(ref _axisMax, value);
        }

        private double _axisMin;
        public double AxisMin
        {
            get => _axisMin;
            set => Set(ref _axisMin, value);
        }

        private double _trend;

        /// <summary>
        /// Bound graph-running state; InitializeGraph writes the backing field directly, which
        /// raises no change notification.
        /// </summary>
        private bool _isRunGraphs;
        public bool IsRunGraphs
        {
            get { return _isRunGraphs; }
            set { Set(ref _isRunGraphs, value); }
        }

        /// <summary>
        /// One series collection per tab; UpdateGraph clears and refills the selected tab's
        /// collection on every tick.
        /// </summary>
        public ChartSeriesCollection HVACChartSeries { get; private set; } = new ChartSeriesCollection();
        public ChartSeriesCollection PowerUnitChartSeries { get; private set; } = new ChartSeriesCollection();
        public ChartSeriesCollection DPFChartSeries { get; private set; } = new ChartSeriesCollection();
        public ChartSeriesCollection CustomViewChartSeries { get; private set; } = new ChartSeriesCollection();
        public ChartSeriesCollection CAHChartSeries { get; private set; } = new ChartSeriesCollection();

        /// <summary>
        /// Reassigned by InitializeGraph and again by every UpdateGraph call; they hold only the
        /// most recently built instances.
        /// </summary>
        private DateTimeAxis dateTimeAxis;
        private NumericalAxis pressureAxis;
        private NumericalAxis digitalAxis;
        private NumericalAxis temperatureAxis;
        private NumericalAxis wattAxis;

        private FastLineBitmapSeries pressureSeries;
        private FastLineBitmapSeries tempSeries;
        private FastLineBitmapSeries wattSeries;

        private DispatcherOperationStatus status;
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Samples for every graphed parameter, told apart by ParamName, with at most 45 per name
        /// once a new sample is added. Shared by the demo and live paths and cleared on tab change
        /// and graph start.
        /// </summary>
        private List<GraphData> GraphDataList = new List<GraphData>();
        private Random random = new Random();
        /// <summary>
        /// Ensures one controller read at a time: RefreshLiveData starts it only when idle. Set to
        /// null on unload, which stops RefreshMonitorLiveData.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Captures the dispatcher of the thread that constructs the view model, which is where the
        /// refresh loop and the worker's completion then run.
        /// </summary>
        private Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Stopping cancels the token and ends the periodic refresh loop, so live values stop too;
        /// starting runs the loop again.
        /// </summary>
        private void OnStartStopGraphCommnadInvoked()
        {
            if (IsRunGraphs) //stop
            {
                IsRunGraphs = false;
                cancellationTokenSource.Cancel();
                GraphButtonContent = Properties.Resources.Button_Graph_Start;
            }
            else
            {
                GraphButtonContent = Properties.Resources.Button_Graph_Stop;
                IsRunGraphs = true;
                GraphDataList.Clear();
                // Restarts the loop only if an earlier one was cancelled. On the first start the
                // loop from PerformLoadingTask is still running, and with a null source the
                // comparison is false.
                if (cancellationTokenSource?.IsCancellationRequested == true) { StartLiveDataDrawGraph(null); }
            }
        }

        /// <summary>
        /// Pausing clears the volatile flag, so DoWork stops gathering record-only parameters and
        /// no rows are written, and it stops the elapsed timer. Resuming reverses both, without
        /// touching the start time.
        /// </summary>
        private void OnPauseCommandInvoked()
        {
            if(PauseRecordContent == Properties.Resources.Button_Record_Pause)
            {
                mIsRecordingStarted = false;
                recordTimer.Stop();
                PauseRecordContent = Properties.Resources.Button_Record_Resume;                
            }
            else if(PauseRecordContent == Properties.Resources.Button_Record_Resume)
            {
                mIsRecordingStarted = true;            
                PauseRecordContent = Properties.Resources.Button_Record_Pause;
                recordTimer.Start();
            }            
        }             

        /// <summary>
        /// Cancels the loop and nulls the worker and dispatcher, so a late tick returns in
        /// RefreshMonitorLiveData and no new loop can start. Then it saves the graph colors.
        /// </summary>
        private void OnUnloadCommandInvoked()
        {
            cancellationTokenSource?.Cancel();
            cancellationTokenSource = null;
            backgroundWorker?.CancelAsync();
            backgroundWorker = null;
            dispatcher = null;
            IsRunGraphs = false;
            UpdatePreferredGraphParameters();
        }

        /// <summary>
        /// Completes synchronously apart from the already-finished await; the loop calls it without
        /// awaiting the returned task.
        /// </summary>
        private async Task UpdateParameterData()
        {
            await Task.CompletedTask;

            RefreshMonitorLiveData();
        }

        /// <summary>
        /// Demo mode wins over a connected controller; when neither applies, the tick does nothing.
        /// </summary>
        private void RefreshMonitorLiveData()
        {
            if (backgroundWorker == null) { return; }
            if (IsDemoMode)
            {
                RefreshDemoData();
            }
            else if (ModelInfoViewModel.IsControllerConnetced)
            {
                RefreshLiveData();
            }            
        }

        /// <summary>
        /// Only HVAC, PU, DPF, CV and CAH are polled; DC, ALARMS and SD tabs get no live values.
        /// </summary>
        private void RefreshLiveData()
        {
            if (_selectedTabItem == null) { return; }
            switch (_selectedTabItem.Name.ToUpper())
            {
                case "HVAC":
                    RefreshLiveData(HVACParameterList, HVACChartSeries);
                    break;
                case "PU":
                    RefreshLiveData(PowerUnitParameterList, PowerUnitChartSeries);
                    break;
                case "DPF":
                    RefreshLiveData(DPFParameterList, DPFChartSeries);
                    break;
                case "CV":
                    RefreshLiveData(CVParameterList, CustomViewChartSeries);
                    break;
                case "CAH":
                    RefreshLiveData(CAHParameterList, CAHChartSeries);
                    break;
            }
        }

        /// <summary>
        /// Starts a controller read only when the worker is idle, so a slow read drops ticks rather
        /// than queueing them. The graph is redrawn on every tick from parameterListTemp, the list
        /// of the last started read.
        /// </summary>
        private void RefreshLiveData(ObservableCollection<ExtendedParameter> parameterList,
            ChartSeriesCollection chartSeries)
        {
            MaxLimitGraphSelection = parameterList.Where(a => a.IsGraphSelected).Count() > 10 ? true : false;
            if (backgroundWorker != null)
            {
                if (!backgroundWorker.IsBusy)
                {
                    parameterListTemp = parameterList; //Do not merge with below update. Because its using the latest updated
                    backgroundWorker.RunWorkerAsync();
                }
            }

            UpdateGraph(parameterListTemp, chartSeries);
        }

        /// <summary>
        /// Case-insensitive comparison against the cached name; a blank name on either side counts
        /// as not selected.
        /// </summary>
        private bool IsTabSelected(string tabName)
        {
            if (string.IsNullOrWhiteSpace(_selectedTabItemName) || string.IsNullOrWhiteSpace(tabName)) { return false; }

            return _selectedTabItemName.ToUpper() == tabName.ToUpper();
        }

        /// <summary>
        /// Used for axis headers and display suffixes; the CSV unit row writes the degree form
        /// instead.
        /// </summary>
        private string GetTemperatureUnit()
        {
            return IsTempInCelsius ? "C" : "F";
        }

        private void RefreshDemoData()
        {
            if (_selectedTabItem == null) { return; }

            switch (_selectedTabItem.Name.ToUpper())
            {
                case "HVAC":
                    RefreshDemoData(HVACParameterList, HVACChartSeries);
                    break;
                case "PU":
                    RefreshDemoData(PowerUnitParameterList, PowerUnitChartSeries);
                    break;
                case "DPF":
                    RefreshDemoData(DPFParameterList, DPFChartSeries);
                    break;
                case "CV":
                    RefreshDemoData(CVParameterList, CustomViewChartSeries);
                    break;
                case "CAH":
                    RefreshDemoData(CAHParameterList, CAHChartSeries);
                    break;
            }
        }

        /// <summary>
        /// Fills every item of the tab with a random value and feeds graph samples directly,
        /// without the worker. Booleans alternate each tick: blank or "Off" becomes "On" and "On"
        /// becomes "Off", plotted as 1 and 0.
        /// </summary>
        private void RefreshDemoData(ObservableCollection<ExtendedParameter> parameterList,
            ChartSeriesCollection chartSeries)
        {
            MaxLimitGraphSelection = parameterList.Where(a => a.IsGraphSelected).Count() > 10 ? true : false;

            DateTime now = DateTime.Now;
            double rawValue;
            string value = string.Empty;

            foreach (var item in parameterList)
            {
                if (item.UnitType == ParameterUnitType.TEMP)
                {
                    // Random.Next excludes its upper bound, so the raw temperature falls in [-100,
                    // 1100), while the displayed text goes through the temperature converter.
                    value = GetRandomNumber(ParameterUnitType.TEMP, IsTempInCelsius, -100, 1100, out rawValue);
                }
                else if (item.UnitType == ParameterUnitType.PRESSURE)
                {
                    value = GetRandomNumber(ParameterUnitType.PRESSURE, false, 20, 30, out rawValue);
                }
                else if(item.UnitType == ParameterUnitType.VOLTAGE)
                {
                    value = GetRandomNumber(ParameterUnitType.VOLTAGE, false, 00, 30, out rawValue);
                }
                else if (item.UnitType == ParameterUnitType.BOOLEAN)
                {
                    value = string.IsNullOrWhiteSpace(item.Value) ? "On" : (item.Value == "On" ? "Off" : "On");
                    rawValue = (value == "On") ? 1 : 0;
                }
                else
                {
                    // Next(30, 30) returns 30, so other units always show a value in [30, 31).
                    value = GetRandomNumber(ParameterUnitType.OTHER, false, 30, 30, out rawValue);
                }

                item.Value = value;
                if (item.IsGraphSelected)
                {
                    GraphDataList.Add(new GraphData { TimeSpan = now.TimeOfDay, Date = now, ParamValue = rawValue, ParamName = item.Name });
                    // When a parameter reaches 46 samples, its oldest sample, the first in list
                    // order, is dropped, which keeps 45.
                    if (GraphDataList.Where(s => s.ParamName == item.Name).Count() > 45)
                    {
                        GraphDataList.Remove(GraphDataList.Where(s => s.ParamName == item.Name).First());
                    }
                }
            }
            UpdateGraph(parameterList, chartSeries);
        }

        /// <summary>
        /// Cancels the running loop and resets graph state on every tab change, then builds
        /// placeholder axes and series for the selected tab. Only the HVAC, PU, DPF and CV
        /// collections get placeholders; the next UpdateGraph replaces them anyway.
        /// </summary>
        private void InitializeGraph()
        {
            if (cancellationTokenSource != null) { cancellationTokenSource.Cancel(); }
            _isRunGraphs = false;
            GraphDataList.Clear();
            GraphButtonContent = Properties.Resources.Button_Graph_Start;

            dateTimeAxis = new DateTimeAxis()
            {
                Header = "Time (mm:ss)",
                LabelFormat = "mm:ss",
            };

            pressureAxis = new NumericalAxis()
            {
                OpposedPosition = true,
                Header = "Pressure (" + Renritia.Common.Utilities.GetPressureUnit() + ") & Voltage (V)",
            };

            temperatureAxis = new NumericalAxis()
            {
                Header = "Temperature (" + GetTemperatureUnit() + ")"
            };

            wattAxis = new NumericalAxis()
            {
                OpposedPosition = true,
                Header = "Watt",
            };

            pressureSeries = new FastLineBitmapSeries();
            pressureSeries.XAxis = dateTimeAxis;
            pressureSeries.YAxis = pressureAxis;

            tempSeries = new FastLineBitmapSeries();
            tempSeries.XAxis = dateTimeAxis;
            tempSeries.YAxis = temperatureAxis;

            wattSeries = new FastLineBitmapSeries();
            wattSeries.XAxis = dateTimeAxis;
            wattSeries.YAxis = wattAxis;

            if (_selectedTabItem == null) { return; }

            switch (_selectedTabItem.Name.ToUpper())
            {
                case "HVAC":
                    HVACChartSeries.Clear();
                    HVACChartSeries.Add(pressureSeries);
                    HVACChartSeries.Add(tempSeries);
                    break;
                case "PU":
                    PowerUnitChartSeries.Clear();
                    PowerUnitChartSeries.Add(pressureSeries);
                    PowerUnitChartSeries.Add(tempSeries);
                    break;
                case "DPF":
                    DPFChartSeries.Clear();
                    DPFChartSeries.Add(pressureSeries);
                    DPFChartSeries.Add(tempSeries);
                    break;
                case "CV":
                    CustomViewChartSeries.Clear();
                    CustomViewChartSeries.Add(pressureSeries);
                    CustomViewChartSeries.Add(tempSeries);
                    CustomViewChartSeries.Add(wattSeries);
                    break;
            }

            if (backgroundWorker != null)
            {
                backgroundWorker.WorkerSupportsCancellation = true;
                // Detaching before attaching keeps exactly one DoWork and one RunWorkerCompleted
                // handler however many times the tab changes.
                backgroundWorker.DoWork -= backgroundWorker_DoWork;
                backgroundWorker.DoWork += backgroundWorker_DoWork;

                backgroundWorker.RunWorkerCompleted -= backgroundWorker_RunWorkerCompleted;
                backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
            }
        }

        /// <summary>
        /// Runs on a pool thread and builds copies of the parameters to read, so the controller
        /// call fills the copies instead of the bound items. RunWorkerCompleted then moves the
        /// values back by name.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Taken once per run so DoWork and RunWorkerCompleted agree on whether this read is
            // recorded, even if pause or stop happens in between.
            isRecordingActive = mIsRecordingStarted;
            recordParameters = new List<ExtendedParameter>();
            if (isRecordingActive)
            {

                // While recording, the current tab contributes every parameter, for display. Each
                // other tab contributes only its Record-flagged ones, and its own tab is skipped
                // so no parameter is read twice. On the CV tab only its items without Record are
                // added, for display, because the source tabs already supply their Record-flagged
                // items.
                if (!IsTabSelected("CV"))
                {
                    ExtendedParameter param;
                    foreach (var parameter in parameterListTemp)
                    {
                        param = parameter.GetCopy();
                        recordParameters.Add(param);
                    }
                }
                else
                {
                    recordParameters.AddRange(parameterListTemp.ToList().FindAll(x => !x.Record).ConvertAll(x => x.GetCopy()));
                }

                if (!IsTabSelected("HVAC"))
                {
                    recordParameters.AddRange(HVACParameterList.ToList().FindAll(x => x.Record).ConvertAll(x => x.GetCopy()).ToList());
                }

                if (!IsTabSelected("PU"))
                {
                    recordParameters.AddRange(PowerUnitParameterList.ToList().FindAll(x => x.Record).ConvertAll(x => x.GetCopy()).ToList());
                }

                if (!IsTabSelected("DPF"))
                {
                    recordParameters.AddRange(DPFParameterList.ToList().FindAll(x => x.Record).ConvertAll(x => x.GetCopy()).ToList());
                }

                if (!IsTabSelected("CAH"))
                {
                    recordParameters.AddRange(CAHParameterList.ToList().FindAll(x => x.Record).ConvertAll(x => x.GetCopy()).ToList());
                }
            }
            else
            {
                // When not recording, only the selected tab's parameters are read.
                ExtendedParameter param;
                foreach (var parameter in parameterListTemp)
                {
                    param = parameter.GetCopy();
                    recordParameters.Add(param);
                }
            }

            // Fills the Value of every copy in recordParameters, which RunWorkerCompleted then
            // reads.
            ControllerServiceInstance.GetAnalog_DigitalParamValuesFromController(recordParameters);
        }

        /// <summary>
        /// Raised on the dispatcher thread that started the worker, so bound items can be updated
        /// here. Copies from other tabs, read only for recording, have no target in the current
        /// list; only the copy itself is converted for the CSV.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            DateTime now = DateTime.Now;
            double rawValue;
            ExtendedParameter targetParam;
            var targetParams = parameterListTemp.ToList();

            if (recordParameters != null)
            {
                foreach (var param in recordParameters)
                {
                    // A value that does not parse leaves rawValue at 0, which is what gets plotted
                    // and shown for the catch-all case.
                    double.TryParse(param.Value, out rawValue);

                    targetParam = targetParams.Find(x => x.Name == param.Name);

                    if (param.UnitType == ParameterUnitType.TEMP)
                    {
                        //Convert temperature value
                        rawValue = UnitsValueConverter.ConvertTemperature(rawValue);
                        // The copy is overwritten with the converted number, so the CSV holds
                        // values in the same unit its header names.
                        param.Value = rawValue.ToString();

                        if (targetParam != null) { targetParam.Value = rawValue.ToString() + " " + GetTemperatureUnit(); }
                    }
                    else if (param.UnitType == ParameterUnitType.PRESSURE)
                    {
                        rawValue = UnitsValueConverter.ConvertPressure(rawValue);
                        param.Value = rawValue.ToString();

                        if (targetParam != null) { targetParam.Value = rawValue.ToString() + " " + Renritia.Common.Utilities.GetPressureUnit(); }
                    }
                    else if (targetParam != null && targetParam.UnitType == ParameterUnitType.VOLTAGE)
                    {
                        targetParam.Value = param.Value;
                        targetParam.Value += " V";
                    }
                    else if (targetParam != null && targetParam.UnitType == ParameterUnitType.HZ)
                    {
                        targetParam.Value = param.Value;
                        targetParam.Value += " Hz";
                    }
                    else if (param.UnitType == ParameterUnitType.BOOLEAN)
                    {
                        // Empty becomes "Off". Any numeric text becomes "On" only for 1, so "1"
                        // gives "On" while "0" and "2" give "Off". Non-numeric text other than on
                        // or off also becomes "Off". "On" and "Off" in any case are passed through
                        // unchanged.
                        if (string.IsNullOrWhiteSpace(param.Value))
                        {
                            param.Value = "Off";
                            if (targetParam != null) { targetParam.Value = "Off"; }
                        }
                        else if (param.Value.ToUpper() != "ON" && param.Value.ToUpper() != "OFF")
                        {
                            int switchValue;
                            if (int.TryParse(param.Value, out switchValue))
                            {
                                param.Value = switchValue == 1 ? "On" : "Off";
                                if (targetParam != null) { targetParam.Value = switchValue == 1 ? "On" : "Off"; }
                            }
                            else
                            {
                                param.Value = "Off";
                                if (targetParam != null) { targetParam.Value = "Off"; }
                            }
                        }
                        else
                        {
                            if (targetParam != null) { targetParam.Value = param.Value; } //On/Off as same as controller
                        }
                    }
                    else if (targetParam != null && targetParam.UnitType == ParameterUnitType.WATT)
                    {
                        targetParam.Value = param.Value;
                        targetParam.Value += " W";
                    }
                    else
                    {
                        if (targetParam != null) { targetParam.Value = rawValue.ToString(); }
                    }

                    if (targetParam != null && targetParam.IsGraphSelected == true)
                    {
                        // TempValue and PressureValue feed the axis ranges in UpdateGraph; voltage
                        // shares the pressure field and axis.
                        switch (param.UnitType)
                        {
                            case ParameterUnitType.TEMP:
                                GraphDataList.Add(new GraphData { TimeSpan = now.TimeOfDay, Date = now, ParamValue = rawValue, TempValue = rawValue, ParamName = param.Name });
                                break;
                            case ParameterUnitType.PRESSURE:
                            case ParameterUnitType.VOLTAGE:
                                GraphDataList.Add(new GraphData { TimeSpan = now.TimeOfDay, Date = now, ParamValue = rawValue, PressureValue = rawValue, ParamName = param.Name });
                                break;

                            default:
                                GraphDataList.Add(new GraphData { TimeSpan = now.TimeOfDay, Date = now, ParamValue = rawValue, ParamName = param.Name });
                                break;
                        }

                        // Same 45-per-name cap as the demo path, removing the oldest sample for
                        // this name.
                        if (GraphDataList.Where(s => s.ParamName == param.Name).Count() > 45)
                        {
                            GraphDataList.Remove(GraphDataList.Where(s => s.ParamName == param.Name).First());
                        }
                    }
                }
            }

            if (isRecordingActive)
            {
                // Writing runs on a separate task using the recordParameters just filled; while
                // RecordParams has its flag set, the loop skips ticks.
                Task.Factory.StartNew(() =>
                {
                    RecordParams();
                }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Clears the collection and rebuilds axes and one series per graph-selected parameter,
        /// chosen by unit type. Pressure and voltage share a dashed series style on the opposed
        /// axis; parameters of any other unit land on the digital axis, fixed at -1 to 1.
        /// Enumerable.Min throws on an empty sequence, so a non-empty list needs at least one graph
        /// sample.
        /// </summary>
        private void UpdateGraph(ObservableCollection<ExtendedParameter> parameters, ChartSeriesCollection chartSeries)
        {
            chartSeries.Clear();
            if (parameters == null || parameters.Count == 0) { return; }

            //Temparature
            double temMin = Math.Floor(GraphDataList.Min(x => x.TempValue)) - 2;
            // The range is padded to whole numbers: temperatures from 21.3 to 24.6 give an axis of
            // 19 to 27. Entries of other units carry 0 here, which then also falls inside the
            // range.
            double temMax = Math.Ceiling(GraphDataList.Max(x => x.TempValue)) + 2;

            double presMin = Math.Floor(GraphDataList.Min(x => x.PressureValue)) - 2;
            double preMax = Math.Ceiling(GraphDataList.Max(x => x.PressureValue)) + 2;

            dateTimeAxis = new DateTimeAxis()
            {
                Header = "Time (mm:ss)",
                LabelFormat = "mm:ss",
                IntervalType = DateTimeIntervalType.Seconds,
                Interval = 10
            };

            pressureAxis = new NumericalAxis()
            {
                OpposedPosition = true,
                Header = "Pressure (" + Renritia.Common.Utilities.GetPressureUnit() + ") & Voltage (V)",
                Minimum = presMin,
                Maximum = preMax,
            };

            temperatureAxis = new NumericalAxis()
            {
                Header = "Temperature (" + GetTemperatureUnit() + ")",
                ShowAxisNextToOrigin = true,
                Minimum = temMin,
                Maximum = temMax,
            };

            digitalAxis = new NumericalAxis()
            {
                Header = "Digital I/O",
                Minimum = -1,
                Maximum = 1,
                DesiredIntervalsCount = 2
            };

            // The watt axis is fixed at -10 to 2100 in steps of 200, whatever the samples are.
            wattAxis = new NumericalAxis()
            {
                OpposedPosition = true,
                Header = "Watt",
                Minimum = -10,
                Maximum = 2100,
                Interval = 200
            };

            foreach (var item in parameters)
            {
                //Pressure series
                if (item.IsGraphSelected && (item.UnitType == ParameterUnitType.PRESSURE || item.UnitType == ParameterUnitType.VOLTAGE))
                {

                    pressureSeries = new FastLineBitmapSeries();
                    pressureSeries.XAxis = dateTimeAxis;
                    pressureSeries.YAxis = pressureAxis;
                    pressureSeries.XBindingPath = "Date";
                    pressureSeries.YBindingPath = "ParamValue";
                    pressureSeries.Palette = ChartColorPalette.Custom;
                    pressureSeries.StrokeDashArray = new DoubleCollection(new List<double>() { 5, 3 });
                    pressureSeries.ColorModel.CustomBrushes.Add(new SolidColorBrush(item.GraphColor)); //Assigns the color of the series
                    // The ItemsSource is a deferred query over GraphDataList, filtered by this
                    // parameter's name.
                    pressureSeries.ItemsSource = GraphDataList.Where(x => x.ParamName == item.Name);
                    chartSeries.Add(pressureSeries);
                }

                //Temparature series
                else if (item.IsGraphSelected && (item.UnitType == ParameterUnitType.TEMP))
                {

                    tempSeries = new FastLineBitmapSeries();
                    tempSeries.XAxis = dateTimeAxis;
                    tempSeries.YAxis = temperatureAxis;
                    tempSeries.XBindingPath = "Date";
                    tempSeries.YBindingPath = "ParamValue";
                    tempSeries.Palette = ChartColorPalette.Custom;
                    tempSeries.ColorModel.CustomBrushes.Add(new SolidColorBrush(item.GraphColor)); //Assigns the color of the series
                    tempSeries.ItemsSource = GraphDataList.Where(x => x.ParamName == item.Name);
                    chartSeries.Add(tempSeries);
                }

                //Watt series
                else if (item.IsGraphSelected && (item.UnitType == ParameterUnitType.WATT))
                {
                    wattSeries = new FastLineBitmapSeries();
                    wattSeries.XAxis = dateTimeAxis;
                    wattSeries.YAxis = wattAxis;
                    wattSeries.XBindingPath = "Date";
                    wattSeries.YBindingPath = "ParamValue";
                    wattSeries.Palette = ChartColorPalette.Custom;
                    wattSeries.ColorModel.CustomBrushes.Add(new SolidColorBrush(item.GraphColor)); //Assigns the color of the series
                    wattSeries.ItemsSource = GraphDataList.Where(x => x.ParamName == item.Name);
                    chartSeries.Add(wattSeries);
                }

                //Boolean series
                else if (item.IsGraphSelected)
                {
                    FastLineBitmapSeries booleanSeries = new FastLineBitmapSeries();
                    booleanSeries.XAxis = dateTimeAxis;
                    booleanSeries.YAxis = digitalAxis;
                    booleanSeries.XBindingPath = "Date";
                    booleanSeries.YBindingPath = "ParamValue";
                    booleanSeries.Palette = ChartColorPalette.Custom;
                    booleanSeries.ColorModel.CustomBrushes.Add(new SolidColorBrush(item.GraphColor)); //Assigns the color of the series
                    booleanSeries.ItemsSource = GraphDataList.Where(x => x.ParamName == item.Name);
                    chartSeries.Add(booleanSeries);
                }
            }
        }

        /// <summary>
        /// Appends one CSV row and, when the count of Record-flagged parameters differs from the
        /// last call, a new three-row header first. Only the count is compared. Columns follow the
        /// group order of acronymGroup. With two AnalogInputs and one DigitalOutputs, the group row
        /// is "Date and Time,AnalogInputs,,DigitalOutputs," and the acronym row is
        /// "Date,Time,A1,A2,D1,".
        /// </summary>
        private void RecordParams()
        {
            mIsRecordingParamsInProgress = true;
            string[] acronymGroup = new string[] { "AnalogInputs", "AnalogOutputs", "DigitalInputs", "DigitalOutputs" };
            bool reWriteACHeader = false;
            // The count includes Record-flagged items of any category, while only the four named
            // groups get columns.
            int recordParamsCount = recordParameters.FindAll(x => x.Record).Count();
            if (prevRecordParamsCount == -1 || prevRecordParamsCount != recordParamsCount)
            {
                reWriteACHeader = true;
                prevRecordParamsCount = recordParamsCount;
                prevParamAcronymList = new List<string>();
            }
            int count = 0;
            // Serializes writers from overlapping record tasks, so header and row text from two
            // ticks do not interleave in the file.
            lock (mLockObject) //to wait until 1 file write operation is completed and then continues.
            {
                // Opening in append mode with the same UTF-16 encoding that InitiateRecording used
                // keeps the whole file in one encoding.
                using (StreamWriter strmWriter = new StreamWriter(RecordFilenamePath, true, UnicodeEncoding.Unicode))
                {
                    if (reWriteACHeader)
                    {
                        //group level
                        strmWriter.Write("Date and Time");
                        strmWriter.Write(COMMA);

                        foreach (var group_item in acronymGroup)
                        {
                            List<ExtendedParameter> items = recordParameters.FindAll(x => x.Category == group_item && x.Record);
                            if (items != null)
                            {
                                if (items != null && items.Count() > 0)
                                {
                                    count = items.Count();
                                    strmWriter.Write(group_item);
                                    for (int i = 0; i < count; i++)
                                    {
                                        strmWriter.Write(COMMA);
                                    }
                                }
                            }
                        }
                        strmWriter.Write(Environment.NewLine);

                        //Acronym level
                        strmWriter.Write("Date");
                        strmWriter.Write(COMMA);
                        strmWriter.Write("Time");
                        strmWriter.Write(COMMA);
                        foreach (var group_item in acronymGroup)
                        {
                            List<ExtendedParameter> items = recordParameters.FindAll(x => x.Category == group_item && x.Record);
                            if (items != null)
                            {
                                foreach (var item in items)
                                {
                                    // Fixes the column order for every later data row until the
                                    // next header rewrite.
                                    prevParamAcronymList.Add(item.Acronym);
                                    strmWriter.Write(item.Acronym);
                                    strmWriter.Write(COMMA);
                                }
                            }
                        }
                        strmWriter.Write(Environment.NewLine);

                        //Unit level
                        strmWriter.Write(COMMA);
                        strmWriter.Write(COMMA);
                        foreach (var group_item in acronymGroup)
                        {
                            List<ExtendedParameter> items = recordParameters.FindAll(x => x.Category == group_item && x.Record);
                            if (items != null)
                            {
                                foreach (var item in items)
                                {
                                    if (item.UnitType == ParameterUnitType.TEMP)
                                    {
                                        strmWriter.Write(IsTempInCelsius ? "°C" : "°F");
                                        strmWriter.Write(COMMA);
                                    }
                                    else if (item.UnitType == ParameterUnitType.PRESSURE)
                                    {
                                        strmWriter.Write(Renritia.Common.Utilities.GetPressureUnit());
                                        strmWriter.Write(COMMA);
                                    }
                                    else if (item.UnitType == ParameterUnitType.VOLTAGE)
                                    {
                                        strmWriter.Write("Volts");
                                        strmWriter.Write(COMMA);
                                    }
                                    else if (item.UnitType == ParameterUnitType.HZ)
                                    {
                                        strmWriter.Write("Hz");
                                        strmWriter.Write(COMMA);
                                    }
                                    else if (item.UnitType == ParameterUnitType.WATT)
                                    {
                                        strmWriter.Write("W");
                                        strmWriter.Write(COMMA);
                                    }
                                    else
                                    {
                                        // A dot marks units without a name, such as booleans, so
                                        // every column still gets a unit cell.
                                        strmWriter.Write(".");
                                        strmWriter.Write(COMMA);
                                    }
                                }
                            }
                        }
                        strmWriter.Write(Environment.NewLine);
                    }

                    // The date uses the user-selected format, while the time is always 24-hour
                    // "HH:mm:ss".
                    strmWriter.Write(DateTime.Now.ToString(DateFormatSelected));
                    strmWriter.Write(COMMA);
                    strmWriter.Write(DateTime.Now.ToString("HH:mm:ss"));
                    strmWriter.Write(COMMA);
                    foreach (var param in prevParamAcronymList)
                    {
                        // The first copy with a matching acronym supplies the value; if none
                        // matches, an empty cell keeps later columns aligned.
                        var targetParam = recordParameters.Find(x => x.Acronym == param);
                        if (targetParam != null)
                        {
                            strmWriter.Write(targetParam.Value);
                            strmWriter.Write(COMMA);
                        }
                        else
                        {
                            strmWriter.Write(COMMA);
                        }
                    }
                    strmWriter.Write(Environment.NewLine);
                }
                //update info in UI
                FileInfo f = new FileInfo(RecordFilenamePath);
                ModelInfoViewModel.IsFileSizeVisible = true;
                ModelInfoViewModel.FileSize = f.Length.ToString();
            }
            mIsRecordingParamsInProgress = false;
        }

        /// <summary>
        /// Writes one random value, rounded to 3 decimals, to two named PU parameters. It adds an
        /// unnamed sample, keeping at most 45 samples in total rather than per name.
        /// </summary>
        private void RefreshPowerUnitDemoData()
        {
            int lower = random.Next(20, 25);
            int upper = random.Next(20, 30);
            string val1 = Math.Round(lower + random.NextDouble(), 3).ToString();
            string val2 = Math.Round(upper + random.NextDouble(), 3).ToString();

            ExtendedParameter parameter;
            parameter = PowerUnitParameterList.SingleOrDefault(x => x.Name == "ENGINE_COOLANT_TEMP");
            if (parameter != null) { parameter.Value = val1; }

            parameter = PowerUnitParameterList.SingleOrDefault(x => x.Name == "BATTERY_VOLTAGE");
            if (parameter != null) { parameter.Value = val1; }

            DateTime now = DateTime.Now;
            GraphDataList.Add(new GraphData() { Date = now, PressureValue = Convert.ToDouble(val2), TempValue = Convert.ToDouble(val1) });

            if (GraphDataList.Count > 45)
            {
                GraphDataList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Same scheme as the PU demo refresher, applied to two named DPF parameters.
        /// </summary>
        private void RefreshDPFDemoData()
        {
            int lower = random.Next(20, 25);
            int upper = random.Next(20, 30);
            string val1 = Math.Round(lower + random.NextDouble(), 3).ToString();
            string val2 = Math.Round(upper + random.NextDouble(), 3).ToString();

            ExtendedParameter parameter;
            parameter = DPFParameterList.SingleOrDefault(x => x.Name == "DPF_EXHAUST_TEMP");
            if (parameter != null) { parameter.Value = val1; }

            parameter = DPFParameterList.SingleOrDefault(x => x.Name == "DPF_EXHAUST_PRESS");
            if (parameter != null) { parameter.Value = val1; }

            DateTime now = DateTime.Now;
            GraphDataList.Add(new GraphData() { Date = now, PressureValue = Convert.ToDouble(val2), TempValue = Convert.ToDouble(val1) });

            if (GraphDataList.Count > 45)
            {
                GraphDataList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Random.Next(min, max) excludes max and returns min when both are equal. A fraction below
        /// 1 is added and the result is rounded to 2 decimals. The returned text adds a unit
        /// suffix; rawValue keeps the unconverted number.
        /// </summary>
        private string GetRandomNumber(ParameterUnitType parameterUnitType, bool isCelsius, int min, int max, out double rawValue)
        {
            string returnValue = string.Empty;
            int lower = random.Next(min, max);
            rawValue = Math.Round(lower + random.NextDouble(), 2);
            switch (parameterUnitType)
            {
                case ParameterUnitType.TEMP:
                    // Both branches convert the same way; isCelsius only chooses the letter
                    // appended.
                    if (isCelsius)
                    {
                        returnValue = $"{ UnitsValueConverter.ConvertTemperature(rawValue) } C";
                    }
                    else
                    {
                        returnValue = $"{ UnitsValueConverter.ConvertTemperature(rawValue) } F";
                    }
                    break;
                case ParameterUnitType.PRESSURE:
                    returnValue = $"{ UnitsValueConverter.ConvertPressure(rawValue) } {Renritia.Common.Utilities.GetPressureUnit()}";
                    break;
                case ParameterUnitType.VOLTAGE:
                    returnValue = $"{ rawValue } V";
                    break;
                case ParameterUnitType.OTHER:
                default:
                    returnValue = $"{ rawValue }";
                    break;
            }

            return returnValue;
        }

        private void GetColor(string hex)
        {
            Color color = (Color)ColorConverter.ConvertFromString(hex);
        }        

        /// <summary>
        /// Saves colors for the HVAC, PU and DPF lists only; when all three are empty, nothing is
        /// written and the previous file stays.
        /// </summary>
        private void UpdatePreferredGraphParameters()
        {
            var list = HVACParameterList.Select(x => new PreferredGraphColor { ParamName = x.Name, ParamColor = x.GraphColor.ToString() })
            .Concat(PowerUnitParameterList.Select(x => new PreferredGraphColor { ParamName = x.Name, ParamColor = x.GraphColor.ToString() }))
            .Concat(DPFParameterList.Select(x => new PreferredGraphColor { ParamName = x.Name, ParamColor = x.GraphColor.ToString() })).ToList();

            if(list.Count > 0)
            {
                _fileService.Save<IList<PreferredGraphColor>>(VELNOLOR_Temp_FilePath, DefaultVELNOLORConstants.Temp_Preferred_Graph_Settings, list);
            }            
        }        

        #endregion

        #region Record properties

        /// <summary>
        /// The list the most recent worker run targets. It is set just before RunWorkerAsync and
        /// read by DoWork on the pool thread, by the completion handler, and by UpdateGraph.
        /// </summary>
        private ObservableCollection<ExtendedParameter> parameterListTemp;
        /// <summary>
        /// Replaced by every DoWork run and read afterwards by the completion handler and by
        /// RecordParams on its own task.
        /// </summary>
        private List<VELNOLOR.Models.ExtendedParameter> recordParameters;
        private bool isRecordingActive;
        /// <summary>
        /// Acronyms in header column order; each data row is written in this order.
        /// </summary>
        private List<string> prevParamAcronymList;
        private const string COMMA = ",";
        /// <summary>
        /// The -1 sentinel forces a header on the first row after recording starts.
        /// </summary>
        private int prevRecordParamsCount = -1;
        private object mLockObject = new object();

        #endregion

        /// <summary>
        /// Set while RecordParams writes; the dispatcher loop reads it to skip ticks, so it is
        /// volatile.
        /// </summary>
        private volatile bool mIsRecordingParamsInProgress;
        /// <summary>
        /// Shared by every writer of the synchronized collections and by WPF binding, which takes
        /// the same lock when reading.
        /// </summary>
        private readonly object _rowLock = new object();
    }
}
