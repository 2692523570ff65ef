/*
 * Live status screen for a CAN-connected controller: it polls setpoint, cabin ambient, fan speed,
 * control mode, engine hours, run mode and alarms, and lets the user edit and write the setpoint.
 * The constructor calls Init_StatusView, which registers both alarm collections for cross-thread
 * binding, gets a CAN driver and starts StatusView on a background task. StatusView repeats
 * UpdateStatusView and a delay while ControllerStatus is true and its own generation number is the
 * newest. Opening the setpoint editor stops polling, OnSetpointChanged writes or restores the
 * value and starts a fresh loop, and unloading stops it. Demo mode replays file-read samples
 * instead of reading the controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

using VELNOLOR.Contracts.ViewModels;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Helpers;
using VELNOLOR.Properties;
using VELNOLOR.SimpleChildWindow;

using MahApps.Metro.Controls;

using Syncfusion.Windows.Shared;

using Renritia.CANManager;
using Renritia.CANManager.Interfaces;
using Renritia.Common;

namespace VELNOLOR.ViewModels
{
    public class VELNOLORControllerStatusViewModel : _VELNOLORBaseViewModel, IDataErrorInfo
    {
        #region variable decalaration

        /// <summary>
        /// Static, so every instance shares it; it is the lock given to
        /// EnableCollectionSynchronization, so WPF takes it when reading the alarm collections
        /// while the poll thread clears and refills them under the same lock.
        /// </summary>
        private static object _lock = new object();
        private readonly IFileService _fileService;
        private ICommand _unloadCommand;
        private ICommand _resetAllAlarmCommand;

        private ICommand _resetActiveAlarmsCommand;

        private ICommand _resetInActiveAlarmsCommand;
        private ICommand _startpreTripCommand;

        /// <summary>
        /// Filled on the polling thread; Init_StatusView registers this collection and
        /// InActiveAlarms with _lock so the UI can bind to them.
        /// </summary>
        public ObservableCollection<AlarmInfo> ActiveAlarms { get; private set; } = new ObservableCollection<AlarmInfo>();

        public ObservableCollection<AlarmInfo> InActiveAlarms { get; private set; } = new ObservableCollection<AlarmInfo>();

        private Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        private ICommand mSetpointChangedCommand;
        private ICommand mSetpointCommand;

        private string mRunMode;

        private string mRunModeText;

        /// <summary>
        /// Setpoint captured when edit mode opens; Cancel in OnSetpointChanged restores it.
        /// </summary>
        private double setPointBackup;

        // Visibility Logic
        private bool mIsReadOnlySetpointVisible = true;

        private bool mIsWriteSetpointVisible;

        /// <summary>
        /// Obtained once in Init_StatusView and used for every alarm read and reset.
        /// </summary>
        private CANDriver canDriver;

        private string mError;
        private double _setPoint;
        private double _cabAmbient;

        private string _fanSpeed;

        private string _controlMode;

        private string _tempUnit;

        public string _lastPreTripDate;

        private string engineHours;

        #endregion variable decalaration

        /// <summary>
        /// Constructor
        /// </summary>
        public VELNOLORControllerStatusViewModel(IFileService fileService)
            : base(Resources.VELNOLORControllerStatusPageTitle)
        {
            _fileService = fileService;

            // Polling starts here, so the controller is being read as soon as the view model is
            // constructed.
            Init_StatusView();
        }

        #region Command Interface

        /// <summary>
        /// Gets the UnloadCommand.
        /// </summary>
        public ICommand UnloadCommand
        {
            get
            {
                // Each command is built on first access and then reused, so every binding gets the
                // same instance.
                return _unloadCommand ?? (_unloadCommand = new RelayCommand(OnUnloadCommandInvoked));
            }
        }

        /// <summary>
        /// Gets the ResetAlarmsCommand.
        /// </summary>
        public ICommand ResetAllAlarmsCommand
        {
            get
            {
                return _resetAllAlarmCommand ?? (_resetAllAlarmCommand = new RelayCommand(OnResetAllAlarmsCommandInvoked));
            }
        }

        /// <summary>
        /// Gets the ResetActiveAlarmsCommand.
        /// </summary>
        public ICommand ResetActiveAlarmsCommand
        {
            get
            {
                return _resetActiveAlarmsCommand ?? (_resetActiveAlarmsCommand = new RelayCommand(OnResetActiveAlarmsCommandInvoked));
            }
        }

        /// <summary>
        /// Gets the ResetInActiveAlarmsCommand.
        /// </summary>
        public ICommand ResetInActiveAlarmsCommand
        {
            get
            {
                return _resetInActiveAlarmsCommand ?? (_resetInActiveAlarmsCommand = new RelayCommand(OnResetInActiveAlarmsCommandInvoked));
            }
        }

        public ICommand StartpreTripCommand
        {
            get
            {
                return _startpreTripCommand ?? (_startpreTripCommand = new RelayCommand(StartpreTripCommandInvoked));
            }
        }

        public ICommand SetpointChangedCommand
        {
            get
            {
                // Takes a string parameter; OnSetpointChanged acts on "Ok" and "Cancel".
                return mSetpointChangedCommand ?? (mSetpointChangedCommand = new RelayCommand<object>(OnSetpointChanged));
            }
        }

        public ICommand SetpointCommand
        {
            get
            {
                // Takes "Increment" or "Decrement"; any other parameter is ignored.
                return mSetpointCommand ?? (mSetpointCommand = new RelayCommand<object>(OnSetPointValueChangeCommand));
            }
        }

        #endregion Command Interface

        #region Properties

        public string RunMode
        {
            get
            {
                return mRunMode;
            }
            set
            {
                Set(ref mRunMode, value);
            }
        }

        public string RunModeText
        {
            get
            {
                return mRunModeText;
            }
            set
            {
                Set(ref mRunModeText, value);
            }
        }

        public bool IsReadOnlySetpointVisible
        {
            get
            {
                return mIsReadOnlySetpointVisible;
            }
            set
            {
                Set(ref mIsReadOnlySetpointVisible, value);
            }
        }

        public bool IsWriteSetpointVisible
        {
            get
            {
                return mIsWriteSetpointVisible;
            }
            set
            {
                Set(ref mIsWriteSetpointVisible, value);
                // Opening the editor clears ControllerStatus, so the polling loop exits after its
                // current round and stops overwriting the value being edited; the current setpoint
                // is saved first for Cancel.
                if (value)
                {
                    ControllerStatus = false;
                    setPointBackup = SetPoint;
                }
            }
        }

        private void StartpreTripCommandInvoked()
        {
            // The child window task is not awaited, so this returns as soon as the window is
            // shown.
            if (MessageBox.Show("Do you want start Pre-Trip?", ShellWindow.Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                ChildWindowManager.ShowChildWindowAsync<bool>(ShellWindow, new VELNOLOR.Views.Controls.PreTripControl(new PreTripViewModel()) { IsModal = true });
        }

        /// <summary>
        /// Handles the editor's Ok and Cancel buttons: Ok checks the range and writes the value,
        /// Cancel restores the backup, and both then restart polling.
        /// </summary>
        private void OnSetpointChanged(object param)
        {
            string value = param as string;
            if (value != null)
            {
                if (value == "Ok")
                {
                    // Example in Celsius: 30.1 is above the 30 limit, so a message is shown and
                    // the early return leaves the editor open with polling still stopped.
                    if (SetPoint < MinSetPointValue || SetPoint > MaxSetPointValue)
                    {
                        MessageBox.Show("Setpoint should be between " + MinSetPointValue + " and " + MaxSetPointValue + ".", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    else
                    {
                        double setPointValue = SetPoint;
                        // The displayed value is converted only in Fahrenheit mode, so
                        // WriteSetpoint receives Celsius in either unit.
                        if (Members.TemperatureUnit == Enumerations.Temperature.Fahrenheit)
                        {
                            setPointValue = UnitsValueConverter.ConvertTemperatureTo(SetPoint, Enumerations.Temperature.Celsius);
                        }

                        byte writeSetPointStatus = ControllerServiceInstance.WriteSetpoint(setPointValue);

                        // Status 0 and any value other than 1 or 2 close the editor; 1 and 2 show
                        // a message and leave it open, though polling still restarts below.
                        if (writeSetPointStatus == 0)
                        {
                            // write Setpoint successful
                            IsReadOnlySetpointVisible = true;
                            IsWriteSetpointVisible = false;
                        }
                        else if (writeSetPointStatus == 1)
                        {
                            //setpoint lock is active
                            MessageBox.Show("Setpoint Lock is Active, Cannot change.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (writeSetPointStatus == 2)
                        {
                            //setpoint change not allowd in defrost mode
                            MessageBox.Show("Setpoint cannot be changed in Defrost mode", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            IsReadOnlySetpointVisible = true;
                            IsWriteSetpointVisible = false;
                        }
                    }
                }
                else if (value == "Cancel")
                {
                    // Restores the value saved when IsWriteSetpointVisible was set to true.
                    SetPoint = setPointBackup;
                    IsReadOnlySetpointVisible = true;
                    IsWriteSetpointVisible = false;
                }

                // Reached for every non-null parameter except an out-of-range Ok. A new polling
                // task is started, and any older loop still in its delay ends on its next check.
                ControllerStatus = true;
                _ = Task.Factory.StartNew(StatusView);
            }
        }

        /// <summary>
        /// Returns whatever the indexer stored last, so it reflects the most recently validated
        /// property only.
        /// </summary>
        public string Error => mError;

        private double MinSetPointValue
        {
            get
            {
                // Both units give the same range: 18 °C is 64.4 °F and 30 °C is 86 °F.
                return Members.TemperatureUnit == Enumerations.Temperature.Fahrenheit ? 64.4d : 18;
            }
        }

        private double MaxSetPointValue
        {
            get
            {
                return Members.TemperatureUnit == Enumerations.Temperature.Fahrenheit ? 86 : 30;
            }
        }

        /// <summary>
        /// IDataErrorInfo lookup: only "SetPoint" is checked and any other name yields an empty
        /// string; a Celsius setpoint of 31 gives "Minimum: 18 Maximum: 30".
        /// </summary>
        public string this[string propName]
        {
            get
            {
                mError = string.Empty;

                // mError is reset above, so an in-range value clears an earlier message.
                if (propName == "SetPoint")
                {
                    if (SetPoint < MinSetPointValue || SetPoint > MaxSetPointValue)
                    {
                        mError = string.Format("Minimum: {0} Maximum: {1}", MinSetPointValue, MaxSetPointValue);
                    }

                    return mError;
                }

                return mError;
            }
        }

        private void OnSetPointValueChangeCommand(object param)
        {
            string value = param as string;
            if (value != null)
            {
                // Steps by 0.1 and stops once the limit is reached; at 30.0 in Celsius a further
                // Increment does nothing.
                if (value == "Increment")
                {
                    if (SetPoint >= MaxSetPointValue)
                    {
                        return;
                    }

                    // Rounding to one decimal keeps repeated 0.1 steps from drifting, so 25.2
                    // becomes 25.3 and not a nearby binary fraction.
                    SetPoint = Math.Round(SetPoint + 0.1, 1);
                }
                else if (value == "Decrement")
                {
                    if (SetPoint <= MinSetPointValue)
                    {
                        return;
                    }

                    SetPoint = Math.Round(SetPoint - 0.1, 1);
                }
            }
        }

        private void OnResetAllAlarmsCommandInvoked()
        {
            // No reload follows this reset, so both lists update on the next poll.
            _ = canDriver.ResetMonitorAlarms(CANEnums.RENRITIA_ALARM_TYPE.ALL);
        }

        private void OnResetActiveAlarmsCommandInvoked()
        {
            _ = canDriver.ResetMonitorAlarms(CANEnums.RENRITIA_ALARM_TYPE.ACTIVE);
            // Reloads at once so the cleared entries leave the screen without waiting for the next
            // poll.
            LoadAlarmData();
        }

        private void OnResetInActiveAlarmsCommandInvoked()
        {
            _ = canDriver.ResetMonitorAlarms(CANEnums.RENRITIA_ALARM_TYPE.INACTIVE);
            LoadAlarmData();
        }

        private void OnUnloadCommandInvoked()
        {
            // Clearing the flag ends the polling loop after its current round.
            ControllerStatus = false;
        }

        /// <summary>
        /// Init_ButtonActions
        /// </summary>
        public override void Init_ButtonActions()
        {
            // Hides all five toolbar buttons while this page is shown.
            ModelInfoViewModel.IsRefeshButtonVisible = false;
            ModelInfoViewModel.IsResetButtonVisible = false;
            ModelInfoViewModel.IsDownloadButtonVisible = false;
            ModelInfoViewModel.IsOpenButtonVisible = false;
            ModelInfoViewModel.IsSaveButtonVisible = false;
        }

        public double SetPoint
        {
            get
            {
                return _setPoint;
            }
            set
            {
                Set(ref _setPoint, value);
            }
        }

        public double CabAmbient
        {
            get
            {
                return _cabAmbient;
            }
            set
            {
                Set(ref _cabAmbient, value);
            }
        }

        public string FanSpeed
        {
            get
            {
                return _fanSpeed;
            }
            set
            {
                Set(ref _fanSpeed, value);
            }
        }

        public string ControlMode
        {
            get
            {
                return _controlMode;
            }
            set
            {
                Set(ref _controlMode, value);
            }
        }

        public string TempUnit
        {
            get
            {
                return _tempUnit;
            }
            set
            {
                Set(ref _tempUnit, value);
            }
        }

        public string LastPreTripDate
        {
            get
            {
                return _lastPreTripDate;
            }
            set
            {
                Set(ref _lastPreTripDate, value);
            }
        }

        public string EngineHours
        {
            get
            {
                return engineHours;
            }
            set
            {
                Set(ref engineHours, value);
            }
        }

        private void Init_StatusView()
        {
            // Registered before any background task starts, because the poll thread changes these
            // collections and the UI thread reads them.
            BindingOperations.EnableCollectionSynchronization(ActiveAlarms, _lock);
            BindingOperations.EnableCollectionSynchronization(InActiveAlarms, _lock);

            // IsTempInCelsius decides the unit label shown beside the temperatures.
            if (IsTempInCelsius)
            {
                TempUnit = "C";
            }
            else
            {
                TempUnit = "F";
            }
            // Must be true before the task below starts, or the polling loop would exit on its
            // first check.
            ControllerStatus = true;

            lock (_lock)
            {
                ActiveAlarms.Clear();
                InActiveAlarms.Clear();
            }

            // The driver is obtained once for the channel in Members.CANChannel and kept for this
            // view model.
            if (canDriver == null)
            {
                UNICAN.DeviceType selectedDevice = Utility.GetSelectedDevice(Renritia.Common.Members.CANChannel);
                canDriver = CANDriver.GetInstance(selectedDevice);
            }

            // The task is not awaited; the constructor returns while polling runs in the
            // background.
            _ = Task.Factory.StartNew(StatusView);
        }

        private bool ControllerStatus { get; set; }

        /// <summary>
        /// Incremented each time StatusView starts; a loop keeps running only while its number is
        /// the newest. Example: the first loop gets 1, Ok starts a second with 2, and the first
        /// sees 2 on its next check and exits.
        /// </summary>
        private int _pollGeneration;

        private void StatusView()
        {
            // Interlocked keeps two loops started together from taking the same number.
            int generation = System.Threading.Interlocked.Increment(ref _pollGeneration);

            VerifyCANChannel();

            Init_ControllerInfo(false);

            // Live mode refreshes at the configured screen rate; demo mode refreshes every 10
            // seconds.
            int delay = DefaultVELNOLORConstants.Screen_Refresh_Rate;
            if (IsDemoMode)
            {
                delay = 10000;
            }
            // Both conditions are checked only between rounds, so a stop or a newer loop takes
            // effect after the current update and delay.
            while (ControllerStatus && generation == System.Threading.Volatile.Read(ref _pollGeneration))
            {
                // Wait blocks the poll thread until the update and the delay finish, so rounds
                // never overlap. UpdateStatusView awaits only an already completed task, so it
                // runs to the end before the delay begins.
                Task.Run(async () =>
                {
                    UpdateStatusView();

                    // Delay the screen refresh
                    await Task.Delay(delay);
                }).Wait();
            }
        }

        /// <summary>
        /// Refilled from the demo file whenever it is empty, so the samples play in file order and
        /// then repeat.
        /// </summary>
        private Queue<DemoStatusSettings> DemoStatusSettingsList { get; set; }

        private async void UpdateStatusView()
        {
            try
            {
                UpdateHamburgerMenuItems();
                if (IsDemoMode)
                {
                    GetDemoControllerStatusInfo();
                }
                else
                {
                    // Live connection state is stored on ModelInfoViewModel on every round.
                    ModelInfoViewModel.IsControllerConnetced = ControllerServiceInstance.IsConnectedToController();

                    if (!ModelInfoViewModel.IsControllerConnetced)
                    {
                        VerifyCANChannel();
                    }

                    // Controller info is read again while disconnected, or while the model number
                    // still contains "xxx".
                    if (!ModelInfoViewModel.IsControllerConnetced || ModelInfoViewModel.UnitModelNumber.Contains("xxx"))
                    {
                        Init_ControllerInfo(false);
                    }

                    // Readings below are taken only when the controller is connected; otherwise
                    // the last values stay on screen.
                    IsControllerOnline = ModelInfoViewModel.IsControllerConnetced;
                    // Controller is connected

                    if (ModelInfoViewModel.IsControllerConnetced)
                    {
                        GetControllerStatusInfo(out double setpoint, out double cabAmbient, out string fanSpeed, out string ctlmode);
                        SetPoint = setpoint;
                        CabAmbient = cabAmbient;
                        FanSpeed = fanSpeed;

                        // A fan speed of "0" from the status read is replaced by a separate
                        // ReadFanSpeed call.
                        if (fanSpeed == "0")
                        {
                            FanSpeed = ControllerServiceInstance.ReadFanSpeed();
                        }
                        ControlMode = ctlmode;
                        EngineHours = ControllerServiceInstance.ReadEngineHours();
                        // The run mode enum becomes a description, and RunModeText shows the same
                        // text.
                        RunMode runMode = ControllerServiceInstance.ReadRunMode();
                        RunMode = Utilities.GetRunModeDesc(runMode);
                        RunModeText = RunMode;

                        LoadAlarmData();
                    }
                }
            }
            catch (Exception)
            {
                // A failed poll is skipped; the next iteration polls again.
            }
            await Task.CompletedTask;
        }

        private void LoadAlarmData()
        {
            // Both lists are cleared and refilled each time, so they always mirror the latest read.
            canDriver.ReadMonitorAlarms(out List<AlarmInfo> active, out List<AlarmInfo> inactive, false);

            // The CAN read happens before the lock is taken, so the lock is held only while the
            // lists are cleared and refilled.
            lock (_lock)
            {
                ActiveAlarms.Clear();
                InActiveAlarms.Clear();

                if (active.Count > 0)
                {
                    foreach (AlarmInfo item in active)
                    {
                        ActiveAlarms.Add(item);
                    }
                }

                if (inactive.Count > 0)
                {
                    foreach (AlarmInfo item in inactive)
                    {
                        InActiveAlarms.Add(item);
                    }
                }
            }
        }

        private void GetDemoControllerStatusInfo()
        {
            // A null or empty queue is reloaded from the demo status file. If the file yields no
            // samples, Dequeue throws and the catch in UpdateStatusView skips that round.
            if (DemoStatusSettingsList == null || DemoStatusSettingsList.Count == 0)
            {
                DemoStatusSettingsList = _fileService.Read<Queue<DemoStatusSettings>>(DefaultVELNOLORConstants.DemoSettings_FolderName, DefaultVELNOLORConstants.DemoSettings_StatusFileName);
            }
            // Each poll uses up one sample, so successive refreshes show successive file entries.
            DemoStatusSettings dss = DemoStatusSettingsList.Dequeue();
            SetPoint = dss.SetPoint;
            CabAmbient = dss.CabinAmbient;
            FanSpeed = dss.FanSpeed.ToString();
            ControlMode = dss.ControlMode;

            lock (_lock)
            {
                // The demo last pre-trip date is always one day before now, in the selected date
                // format.
                DateTime dt = DateTime.Now;
                dt = dt.AddDays(-1);
                LastPreTripDate = dt.ToString(DateFormatSelected);
                // Sample alarms are added only when a list is empty, so repeated demo polls never
                // duplicate them.
                if (ActiveAlarms.Count == 0)
                {
                    ActiveAlarms.Add(new AlarmInfo { Type = AlarmType.MONITOR_ALARM, AlarmId = "AL012", Description = "Lorem ipsum dolor sit amet." });
                    ActiveAlarms.Add(new AlarmInfo { Type = AlarmType.SHUTDOWN_ALARM, AlarmId = "AL021", Description = "Lorem ipsum dolor sit amet." });
                }

                if (InActiveAlarms.Count == 0)
                {
                    InActiveAlarms.Add(new AlarmInfo { Type = AlarmType.CAUTION_ALARM, AlarmId = "AL011", Description = "Lorem ipsum dolor sit amet." });
                    InActiveAlarms.Add(new AlarmInfo { Type = AlarmType.CAUTION_ALARM, AlarmId = "AL012", Description = "Lorem ipsum dolor sit amet." });
                }
            }
        }

        #endregion Properties
    }
}
