/*
 * Backs the controller setup page: it reads the controller's identity, software versions, hour
 * meters and two option flags, shows them for editing, and writes changes back through
 * ControllerServiceInstance and the CAN driver. Init_SetupView fills the bound properties and runs
 * again after a refresh, a successful clock set and a completed upgrade. For an upgrade, the user
 * picks a folder, GetFolderStructure validates it and records the folder's versions,
 * IsSWUPgradeRequired compares them with the installed version, and UpgradeSoftware runs while
 * driver callbacks update the progress, the log and the completion state. Shared state includes
 * the lazily created canDriver, the cached installed version and the last read option flags that
 * Send compares against.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Microsoft.WindowsAPICodePack.Dialogs;

using Renritia.CANManager;
using Renritia.Common;
using Renritia.Common.Resources;

using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;
using VELNOLOR.Helpers;
using VELNOLOR.Properties;


namespace VELNOLOR.ViewModels
{
    public class VELNOLORControllerSetupViewModel : _VELNOLORBaseViewModel
    {
        /// <summary>
        /// Each backing field is filled the first time its command property is read, and that same
        /// instance is returned from then on.
        /// </summary>
        private ICommand sendCommand;
        private ICommand refreshCommand;
        private ICommand browseFolderCommand;
        private ICommand upgradeCommand;
        private System.Windows.Input.ICommand setMicroHours;
        private ICommand setCommand;

        private readonly IModelService _modelService;

        /// <summary>
        /// Created from the device of the selected CAN channel by whichever method needs it first.
        /// Init_SetupView, GetFolderStructure and OnSoftwareUpgradeInvoked each create it if it is
        /// still null.
        /// </summary>
        private CANDriver canDriver;

        /// <summary>
        /// Read from the controller the first time IsSWUPgradeRequired needs it, then kept for the
        /// life of this view model. Init_SetupView does not clear it.
        /// </summary>
        private VersionNumber installedSWVersion;
        /// <summary>
        /// Placeholder shown until a folder passes GetFolderStructure, which replaces it with the
        /// version found in that folder.
        /// </summary>
        private string ccuMainSelectedFileVersion = "xx.xx.xxx";
        /// <summary>
        /// Filled by CheckBEXStructure in GetFolderStructure. IsSWUPgradeRequired compares its
        /// Major with the installed version.
        /// </summary>
        private VersionNumber currentSelectedversion;

        private string ccuIOSelectedFileVersion = "xx.xx.xxx";
        private VersionNumber ccuIOVersion;

        private string velnolorIOSelectedFileVersion = "xx.xx.xxx";
        private VersionNumber velnolorIOVersion;

        /// <summary>
        /// Used by UpgradeCompleteCallback to show its message box through this dispatcher.
        /// </summary>
        private Dispatcher mainDispatcher;

        /// <summary>
        /// OnSendCommandInvoked sends only the fields whose flag is true, then clears all three
        /// flags. Init_SetupView also clears them on each load.
        /// </summary>
        private bool mIsModelNumberChanged = false;
        private bool mIsUnitSerialNumberChanged = false;
        private bool mIsTractorSerialNumberChanged = false;

        public string _selectedFolderPath;

        private DateTime _pcDateTime;
        private string mPCDateTimeAsString;

        private DateTime _microprocessorDateTime;
        private DateTime _userDateTime;

        private SetDateTimeType _setDateTimeType;

        private string _ccuMainSoftwareVersion;
        private string _ccuIOSoftwareVersion;
        private string _velnolorIOSoftwareVersion;
        private string _unitSerialNumber;
        public string _tractorSerialNumber;
        public string _velnolorModuleSerialNumber;
        public string _ccuModuleSerialNumber;
        private DateTime _controllerDateTime;

        private string mControllerDateTimeAsString;

        private bool isUpgradeButtonEnabled = false;

        private double maximumProgress = 100;
        private double currentProgress;
        private bool isPageEnabled = true;

        private string upgradeDesc;

        private string mLogText;

        private bool mIsLogVisible;

        private bool enableHourMeter = true;
        private ObservableCollection<Parameter> mHourMeter;

        private bool mIsPCDateTimeChecked;
        private bool mIsUserDateTimeChecked;
        private DateTime mUserSelectedDate;
        private DateTime? mUserSelectedTime;

        /// <summary>
        /// Each "read" copy holds the value of its flag at the last load or send.
        /// OnSendCommandInvoked writes a flag to the controller only when the bound value differs
        /// from this copy.
        /// </summary>
        private bool mReadIsCAHInstalled;
        private bool mIsCAHInstalled;

        private bool mReadIsTractorEngineBlockInstalled;
        private bool mIsTractorEngineBlockInstalled;

        private bool mIsSendButtonEnabled;


        /// <summary>
        /// Init_SetupView runs before the dispatcher is captured, so the first load happens inside
        /// the constructor.
        /// </summary>
        public VELNOLORControllerSetupViewModel(IModelService modelService) : base(Resources.VELNOLORControllerSetupPageTitle)
        {
            _modelService = modelService;
            Init_SetupView();
            mainDispatcher = Dispatcher.CurrentDispatcher;
        }

        public bool IsModelNumberChanged
        {
            get { return mIsModelNumberChanged; }
            set { Set(ref mIsModelNumberChanged, value); }
        }

        public bool IsUnitSerialNumberChanged
        {
            get { return mIsUnitSerialNumberChanged; }
            set { Set(ref mIsUnitSerialNumberChanged, value); }
        }

        public bool IsTractorSerialNumberChanged
        {
            get { return mIsTractorSerialNumberChanged; }
            set { Set(ref mIsTractorSerialNumberChanged, value); }
        }

        public string SelectedFolderPath
        {
            get { return _selectedFolderPath; }
            set { Set(ref _selectedFolderPath, value); }
        }

        /// <summary>
        /// The setter also rebuilds PCDateTimeAsString with DateFormatSelected. Set this property,
        /// not the string, so the two stay in step.
        /// </summary>
        public DateTime PCDateTime
        {
            get { return _pcDateTime; }
            set
            {
                Set(ref _pcDateTime, value);

                PCDateTimeAsString = value.ToString(DateFormatSelected);
            }
        }

        public string PCDateTimeAsString
        {
            get { return mPCDateTimeAsString; }
            set { Set(ref mPCDateTimeAsString, value); }
        }


        public DateTime MicroprocessorDateTime
        {
            get { return _microprocessorDateTime; }
            set { Set(ref _microprocessorDateTime, value); }
        }

        public DateTime UserDateTime
        {
            get { return _userDateTime; }
            set { Set(ref _userDateTime, value); }
        }

        public SetDateTimeType SetDateTimeType
        {
            get { return _setDateTimeType; }
            set { Set(ref _setDateTimeType, value); }
        }

        public string CCUMainSoftwareVersion
        {
            get { return _ccuMainSoftwareVersion; }
            set { Set(ref _ccuMainSoftwareVersion, value); }
        }

        public string CCUIOSoftwareVersion
        {
            get { return _ccuIOSoftwareVersion; }
            set { Set(ref _ccuIOSoftwareVersion, value); }
        }

        /// <summary>
        /// Reads and writes _velnolorIOSoftwareVersion. APUIOSelectedFileVersion below is paired
        /// the same way with velnolorIOSelectedFileVersion.
        /// </summary>
        public string APUIOSoftwareVersion
        {
            get { return _velnolorIOSoftwareVersion; }
            set { Set(ref _velnolorIOSoftwareVersion, value); }
        }

        public string CCUMainSelectedFileVersion
        {
            get { return ccuMainSelectedFileVersion; }
            set { Set(ref ccuMainSelectedFileVersion, value); }
        }

        public string CCUIOSelectedFileVersion
        {
            get { return ccuIOSelectedFileVersion; }
            set { Set(ref ccuIOSelectedFileVersion, value); }
        }

        public string APUIOSelectedFileVersion
        {
            get { return velnolorIOSelectedFileVersion; }
            set { Set(ref velnolorIOSelectedFileVersion, value); }
        }

        public string UnitSerialNumber
        {
            get { return _unitSerialNumber; }
            set
            {
                Set(ref _unitSerialNumber, value);
            }
        }

        public string TractorSerialNumber
        {
            get { return _tractorSerialNumber; }
            set
            {
                Set(ref _tractorSerialNumber, value);
            }
        }

        public string VELNOLORModuleSerialNumber
        {
            get { return _velnolorModuleSerialNumber; }
            set { Set(ref _velnolorModuleSerialNumber, value); }
        }

        public string CCUModuleSerialNumber
        {
            get { return _ccuModuleSerialNumber; }
            set { Set(ref _ccuModuleSerialNumber, value); }
        }

        /// <summary>
        /// Like PCDateTime, this setter keeps ControllerDateTimeAsString formatted with
        /// DateFormatSelected.
        /// </summary>
        public DateTime ControllerDateTime
        {
            get { return _controllerDateTime; }
            set
            {
                Set(ref _controllerDateTime, value);

                ControllerDateTimeAsString = value.ToString(DateFormatSelected);
            }
        }

        public string ControllerDateTimeAsString
        {
            get { return mControllerDateTimeAsString; }
            set { Set(ref mControllerDateTimeAsString, value); }
        }

        public bool IsUpgradeButtonEnabled
        {
            get { return isUpgradeButtonEnabled; }
            set { Set(ref isUpgradeButtonEnabled, value); }
        }

        /// <summary>
        /// UpdateProgressCallback sets this value during an upgrade. Both it and
        /// UpgradeCompleteCallback fill the bar to MaximumProgress at the end.
        /// </summary>
        public double CurrentProgress
        {
            get { return currentProgress; }
            set { Set(ref currentProgress, value); }
        }

        /// <summary>
        /// Stays at 100 until the driver reports a total size through SetMaxSize.
        /// </summary>
        public double MaximumProgress
        {
            get { return maximumProgress; }
            set { Set(ref maximumProgress, value); }
        }

        public string UpgradeDesc
        {
            get { return upgradeDesc; }
            set { Set(ref upgradeDesc, value); }
        }

        public bool IsPageEnabled
        {
            get { return isPageEnabled; }
            set { Set(ref isPageEnabled, value); }
        }

        public string LogText
        {
            get { return mLogText; }
            set { Set(ref mLogText, value); }
        }

        public bool IsLogVisible
        {
            get { return mIsLogVisible; }
            set { Set(ref mIsLogVisible, value); }
        }

        public bool EnableHourMeter
        {
            get { return enableHourMeter; }
            set { Set(ref enableHourMeter, value); }
        }

        public ObservableCollection<Parameter> HourMeter
        {
            get { return mHourMeter; }
            set { Set(ref mHourMeter, value); }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return refreshCommand ?? (refreshCommand = new RelayCommand(OnRefreshCommandInvoked));
            }
        }

        public ICommand SendCommand
        {
            get
            {
                return sendCommand ?? (sendCommand = new RelayCommand(OnSendCommandInvoked));
            }
        }

        public ICommand SetMicroHours
        {
            get
            {
                return setMicroHours ?? (setMicroHours = new RelayCommand(OnSetMicroHours));
            }
        }

        public ICommand BrowseFolderCommand
        {
            get
            {
                return browseFolderCommand ?? (browseFolderCommand = new RelayCommand(OnBrowseFolderCommandInvoked));
            }
        }

        public ICommand UpgradeCommand
        {
            get
            {
                return upgradeCommand ?? (upgradeCommand = new RelayCommand(OnSoftwareUpgradeInvoked));
            }
        }

        public ICommand SetCommand
        {
            get
            {
                return setCommand ?? (setCommand = new RelayCommand(onSetCommand));
            }
        }

        public bool IsPCDateTimeChecked
        {
            get { return mIsPCDateTimeChecked; }
            set { Set(ref mIsPCDateTimeChecked, value); }
        }

        public bool IsUserDateTimeChecked
        {
            get { return mIsUserDateTimeChecked; }
            set { Set(ref mIsUserDateTimeChecked, value); }
        }

        public DateTime UserSelectedDate
        {
            get { return mUserSelectedDate; }
            set { Set(ref mUserSelectedDate, value); }
        }

        /// <summary>
        /// A null assignment is ignored, so the last non-null time is kept. onSetCommand reads
        /// UserSelectedTime.Value on that basis.
        /// </summary>
        public DateTime? UserSelectedTime
        {
            get { return mUserSelectedTime; }
            set
            {
                if (value != null)
                {
                    Set(ref mUserSelectedTime, value);
                }
            }
        }

        /// <summary>
        /// The check runs before Set, against the old value, so any real change turns Send on. This
        /// includes the change made while Init_SetupView loads the controller value, which is why
        /// Init_SetupView turns Send off again at its end.
        /// </summary>
        public bool IsCAHInstalled
        {
            get { return mIsCAHInstalled; }
            set
            {
                if (mIsCAHInstalled != value)
                {
                    IsSendButtonEnabled = true;
                }
                Set(ref mIsCAHInstalled, value);
            }
        }

        public bool IsTractorEngineBlockInstalled
        {
            get { return mIsTractorEngineBlockInstalled; }
            set
            {
                if (mIsTractorEngineBlockInstalled != value)
                {
                    IsSendButtonEnabled = true;
                }
                Set(ref mIsTractorEngineBlockInstalled, value);
            }
        }

        public bool IsSendButtonEnabled
        {
            get { return mIsSendButtonEnabled; }
            set { Set(ref mIsSendButtonEnabled, value); }
        }


        /// <summary>
        /// The only await is on an already completed task, so the whole method runs synchronously
        /// before it returns. If Init_ControllerInfo returns null, the identity, version and flag
        /// properties keep their earlier values, while the dates, change flags, hour meters and
        /// button states are still reset.
        /// </summary>
        private async void Init_SetupView()
        {
            PCDateTime = DateTime.Now;
            IsPCDateTimeChecked = true;
            UserSelectedDate = DateTime.Now;
            UserSelectedTime = DateTime.Now;

            if (canDriver == null)
            {
                UNICAN.DeviceType currentCANBusDevice = Utility.GetSelectedDevice(Members.CANChannel);
                canDriver = CANDriver.GetInstance(currentCANBusDevice);
            }

            IsLogVisible = Utilities.IsSoftwareUpgradeLogEnabled;

            SetModels(_modelService);
            ModelInfo modelInfo = Init_ControllerInfo(true);

            if (modelInfo != null)
            {
                // Each flag's "read" copy is saved right after the bound property is set, so Send
                // later writes only what the user changed.
                IsCAHInstalled = ControllerServiceInstance.ReadFFHInstalled();
                mReadIsCAHInstalled = IsCAHInstalled;
                SelectedModel = modelInfo.MappingID;
                CCUMainSoftwareVersion = modelInfo.CCUMainSWVersion;
                CCUIOSoftwareVersion = modelInfo.CCUIOSWVersion;
                APUIOSoftwareVersion = modelInfo.APUIOSWVersion;
                UnitSerialNumber = modelInfo.UnitSerialNumber;
                TractorSerialNumber = modelInfo.TractorSerialNumber;
                VELNOLORModuleSerialNumber = modelInfo.VELNOLORModuleSerialNumber;
                CCUModuleSerialNumber = modelInfo.CCUModuleSerialNumber;
                ControllerDateTime = modelInfo.ControllerDateTime;
                IsTractorEngineBlockInstalled = ControllerServiceInstance.ReadTractorEngineBlockInstalled();
                mReadIsTractorEngineBlockInstalled = IsTractorEngineBlockInstalled;
            }

            IsUpgradeButtonEnabled = false;
            IsModelNumberChanged = false;
            IsTractorSerialNumberChanged = false;
            IsUnitSerialNumberChanged = false;

            HourMeter = GetHourMeters();

            await Task.CompletedTask;

            // This comes last because setting IsCAHInstalled and IsTractorEngineBlockInstalled
            // above may have turned Send on.
            IsSendButtonEnabled = false;
        }

        /// <summary>
        /// For each meter, total minutes = minutes + hours × 60. For example, 25 h 1 min gives
        /// 1501, which is over 1500, so editing is turned off and the loop stops at once. For a
        /// meter at or under the limit, EnableHourMeter follows the connection state, so if every
        /// meter is under the limit it ends equal to that state. An empty collection leaves
        /// EnableHourMeter unchanged.
        /// </summary>
        private ObservableCollection<Parameter> GetHourMeters()
        {
            ObservableCollection<Parameter> parameters = ControllerServiceInstance.ReadHourMeters();

            foreach (Parameter parameter in parameters)
            {
                if((Convert.ToInt32(parameter.MinuteValue) + (Convert.ToInt32(parameter.HourValue) * 60)) > 1500)
                {
                    EnableHourMeter = false;
                    return parameters;
                }
                else
                {
                    EnableHourMeter = ModelInfoViewModel.IsControllerConnetced;
                }
            }
            return parameters;
        }

        /// <summary>
        /// Hides the shared toolbar's download, open, save and reset buttons, and points the shared
        /// refresh button at this page's reload.
        /// </summary>
        public override void Init_ButtonActions()
        {
            ModelInfoViewModel.IsDownloadButtonVisible = false;
            ModelInfoViewModel.IsOpenButtonVisible = false;
            ModelInfoViewModel.IsSaveButtonVisible = false;
            ModelInfoViewModel.IsResetButtonVisible = false;
            ModelInfoViewModel.RefreshCommand = RefreshCommand;
        }

        /// <summary>
        /// After a folder is picked, GetFolderStructure validates it and shows a warning if it
        /// fails. While a controller is connected, the Upgrade button follows that result directly.
        /// </summary>
        private void OnBrowseFolderCommandInvoked()
        {
            CommonOpenFileDialog browseFolderDialog = new CommonOpenFileDialog();

            browseFolderDialog.Title = "Select Folder";
            browseFolderDialog.IsFolderPicker = true;

            if (browseFolderDialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                SelectedFolderPath = browseFolderDialog.FileName;
                bool isFolderLooksOK = GetFolderStructure(SelectedFolderPath, true);

                if (ModelInfoViewModel.IsControllerConnetced)
                {
                    IsUpgradeButtonEnabled = isFolderLooksOK;
                }

                // When not connected, the folder must also pass the version rule. That rule may
                // query the controller if no installed version is cached yet. It can only judge a
                // folder that passed the check.
                if (IsUpgradeButtonEnabled == false && isFolderLooksOK)
                {
                    string outMsg;
                    if(IsSWUPgradeRequired(out outMsg))
                       IsUpgradeButtonEnabled = isFolderLooksOK;
                }
            }
        }

        /// <summary>
        /// The driver callbacks are attached first so that the verification messages and all later
        /// driver output reach the log and progress bar.
        /// </summary>
        private void OnSoftwareUpgradeInvoked()
        {
            CurrentProgress = 0;
            UpgradeDesc = string.Empty;

            CANDriver.GetCurrentInstance().NotifySize = SetMaxSize;
            CANDriver.GetCurrentInstance().NotifyUpgradeProgress = UpdateProgressCallback;
            CANDriver.GetCurrentInstance().NotifyUpgradeComplete = UpgradeCompleteCallback;
            CANDriver.GetCurrentInstance().NotifyOutputMessage = OnOutputMessageCallback;

            OnOutputMessageCallback("Verifying folder structure...");

            // The folder is checked again because its contents may have changed since it was
            // browsed. A failed check has already shown its own warning.
            bool isFolderLooksOK = GetFolderStructure(SelectedFolderPath, true);
            if (!isFolderLooksOK)
            {
                return;
            }

            string shouldStartUpgradeMsg;
            if (IsSWUPgradeRequired(out shouldStartUpgradeMsg) == false)
            {
                MessageBox.Show(shouldStartUpgradeMsg, ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (canDriver == null)
            {
                UNICAN.DeviceType currentCANBusDevice = Utility.GetSelectedDevice(Members.CANChannel);
                canDriver = CANDriver.GetInstance(currentCANBusDevice);
            }

            // IsUnitPowerOn reports both power and communication state. The upgrade is refused
            // only when the controller communicates but reports power off. Every other combination
            // goes ahead.
            var isUnitPowerOn = canDriver.IsUnitPowerOn(out bool ccuComminicatingFine);

            //Check for comminication with the controller before starting the software upgrade
            if (ccuComminicatingFine == true && isUnitPowerOn == false)
            {
                MessageBox.Show(MessageResource.UnableToConnectContMakeSurePowerIsOn, ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The page stays disabled until UpgradeCompleteCallback reports success. The Upgrade
            // button is turned back on as soon as UpgradeSoftware returns.
            IsUpgradeButtonEnabled = false;
            IsPageEnabled = false;

            canDriver.UpgradeSoftware(SelectedFolderPath, false);

            IsUpgradeButtonEnabled = true;
        }

        private void SetMaxSize(int maximum)
        {
            MaximumProgress = maximum;
        }

        /// <summary>
        /// A current value of int.MinValue fills the bar to the maximum instead of being used as a
        /// position.
        /// </summary>
        private void UpdateProgressCallback(int current, string desc)
        {
            CurrentProgress = (current != int.MinValue) ? current : maximumProgress;
            UpgradeDesc = desc;
        }

        /// <summary>
        /// The page is re-enabled only on success. A message is shown and the view reloaded only
        /// when the upgrade succeeded, showMessage is set and the message is not blank, so a
        /// successful silent completion leaves the displayed versions unchanged.
        /// </summary>
        private void UpgradeCompleteCallback(bool isUpdated, bool showMessage, string message, string path)
        {
            if (isUpdated)
            {
                IsPageEnabled = true;
            }

            if (isUpdated & showMessage && !string.IsNullOrWhiteSpace(message))
            {
                CurrentProgress = maximumProgress;
                mainDispatcher.Invoke(() => MessageBox.Show(message, ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information));
                Init_SetupView();
            }
        }

        /// <summary>
        /// Appends one line for each message. Nothing in this class clears the log, so text builds
        /// up across upgrades.
        /// </summary>
        private void OnOutputMessageCallback(string msg)
        {
            LogText += msg + Environment.NewLine;
        }

        /// <summary>
        /// Returns true only when the folder exists and CheckBEXStructure accepts it. In that case
        /// it stores the three versions, shows them, and tells the driver which main version to
        /// install. The existence check uses strPath, while CheckBEXStructure reads
        /// SelectedFolderPath; both callers pass SelectedFolderPath. A missing folder shows its
        /// message when showMessageBox is set. Any other exception returns false silently.
        /// </summary>
        private bool GetFolderStructure(string strPath, bool showMessageBox)
        {
            bool result = false;

            try
            {
                if (!Directory.Exists(strPath))
                {
                    throw new DirectoryNotFoundException(MessageResource.SelectedDirectoryNotExists);
                }

                if (canDriver == null)
                {
                    UNICAN.DeviceType currentCANBusDevice = Utility.GetSelectedDevice(Members.CANChannel);
                    canDriver = CANDriver.GetInstance(currentCANBusDevice);
                }

                if (canDriver.CheckBEXStructure(SelectedFolderPath, out currentSelectedversion, out velnolorIOVersion, out ccuIOVersion))
                {
                    string strVersion = currentSelectedversion.ToString();
                    string strAPUIOSW = velnolorIOVersion.ToString();
                    string strCCUIOSW = ccuIOVersion.ToString();

                    canDriver.SetSoftwaretoInstall(strVersion);

                    CCUMainSelectedFileVersion = strVersion;
                    APUIOSelectedFileVersion = strAPUIOSW;
                    CCUIOSelectedFileVersion = strCCUIOSW;

                    result = true;
                }
                else
                {
                    result = false;

                    if (showMessageBox)
                    {
                        MessageBox.Show(MessageResource.InvalidPROGRAMdirectory + ": " + SelectedFolderPath.Trim(), ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (DirectoryNotFoundException dnfe)
            {
                if (showMessageBox)
                {
                    MessageBox.Show(dnfe.Message, ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// Call this only after GetFolderStructure has succeeded, so currentSelectedversion and
        /// canDriver are set. It returns false in two cases: the installed version cannot be read,
        /// or the selected version is older by Major. For example, selected 5 against installed 7
        /// is refused (7 &lt; 30, model not "BLANKMODEL"). Against installed 31, or on the
        /// "BLANKMODEL" model, it is accepted. msg holds the reason only when the result is false.
        /// </summary>
        private bool IsSWUPgradeRequired(out string msg)
        {
            msg = string.Empty;
            if (installedSWVersion == null)
            {
                installedSWVersion = canDriver.GetInstalledSoftwareVersion();
                if (installedSWVersion == null)
                {
                    msg = "Unable to read installed software version from controller. Please try again";
                    return false;
                }
            }

            if (currentSelectedversion.Major < installedSWVersion.Major && installedSWVersion.Major < 30 && Utilities.currentModelNumber != "BLANKMODEL")
            {
                msg = MessageResource.SoftwareVersionOld;
                return false;
            }
            return true;
        }

        private void OnRefreshCommandInvoked()
        {
            Init_SetupView();
        }

        /// <summary>
        /// Only meters with a Minute unit are converted to total minutes; other meters send their
        /// Value unchanged. The limit is 99999 hours in minutes: 99999 h 0 min (5999940) is
        /// accepted, and 99999 h 1 min aborts the whole send before anything is written. After
        /// writing, the meters are read back so the page shows the controller's values. Any
        /// exception is swallowed with no message.
        /// </summary>
        private void OnSetMicroHours()
        {
            try
            {
                foreach (var item in HourMeter)
                {
                    if (item.UnitType == ParameterUnitType.Minute)
                    {
                        int totalMinutes = (Convert.ToInt32(item.MinuteValue) + Convert.ToInt32(item.HourValue) * 60);

                        if (totalMinutes > 5999940)
                        {
                            MessageBox.Show(item.DisplayName + " Cannot be more than 99999");
                            return;
                        }
                        else
                            item.Value = totalMinutes.ToString();
                    }
                }
                ControllerServiceInstance.SetHourMeters(HourMeter);

                HourMeter = GetHourMeters();

                MessageBox.Show("Sent Successfully", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);

            }
            catch { }
        }
        
        /// <summary>
        /// Does nothing, with no message, in demo mode or when no controller is connected.
        /// </summary>
        private void OnSendCommandInvoked()
        {
            // Send Data to controller...
            if (IsDemoMode == false && ModelInfoViewModel.IsControllerConnetced)
            {
                // The model ID starts at the default and is replaced only if the model was
                // changed. Serial numbers that were not changed stay at ModelInfo's defaults.
                // Model info is written only if at least one of the three fields changed.
                ModelInfo modelInfo = new ModelInfo();
                modelInfo.MappingID = DefaultVELNOLORConstants.DefaultSelectModelID;

                if (IsModelNumberChanged)
                {
                    modelInfo.MappingID = SelectedModel;
                }

                if (IsUnitSerialNumberChanged)
                {
                    modelInfo.UnitSerialNumber = UnitSerialNumber.Trim();
                }

                if (IsTractorSerialNumberChanged)
                {
                    modelInfo.TractorSerialNumber = TractorSerialNumber.Trim();
                }

                if (IsModelNumberChanged || IsUnitSerialNumberChanged || IsTractorSerialNumberChanged)
                {
                    ControllerServiceInstance.SetModelInfoToController(modelInfo);
                }

                // Compared against the value read at the last load or sent last.
                if (mReadIsCAHInstalled != IsCAHInstalled)
                {
                    ControllerServiceInstance.WriteFFHInstalled(isInstalled: IsCAHInstalled);
                    // Waits 20 ms, reads the flag back, and writes it once more if it does not
                    // match. The result of that second write is not checked.
                    Task.Delay(20).Wait();
                    //Verify if the value was written properly. as seen, controller is not acknowledging
                    //message for second time
                    if (ControllerServiceInstance.ReadFFHInstalled() != IsCAHInstalled)
                    {
                        ControllerServiceInstance.WriteFFHInstalled(isInstalled: IsCAHInstalled);
                        Task.Delay(20).Wait();
                    }
                }

                if (mReadIsTractorEngineBlockInstalled != IsTractorEngineBlockInstalled)
                {
                    ControllerServiceInstance.WriteTractorEngineBlockInstalled(isInstalled: IsTractorEngineBlockInstalled);
                }

                // The baselines move to the current values, so the next Send compares against what
                // was just sent.
                IsModelNumberChanged = false;
                IsUnitSerialNumberChanged = false;
                IsTractorSerialNumberChanged = false;
                mReadIsCAHInstalled = IsCAHInstalled;
                mReadIsTractorEngineBlockInstalled = IsTractorEngineBlockInstalled;

                MessageBox.Show("Sent Successfully", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);

            }
        }

        /// <summary>
        /// Uses the PC's clock or the user's date and time. A year of 2000 or earlier is refused:
        /// 2000-12-31 fails, 2001-01-01 passes. canDriver is set by the first Init_SetupView in the
        /// constructor. On success, the view reloads to show the controller's new time.
        /// </summary>
        private void onSetCommand()
        {
            DateTime dt;
            if (IsPCDateTimeChecked)
            {
                dt = DateTime.Now;
            }
            else
            {
                if(UserSelectedDate.Year <= 2000)
                {
                    MessageBox.Show("Invalid date. Date can be from year 2001", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                dt = new DateTime(UserSelectedDate.Year, UserSelectedDate.Month, UserSelectedDate.Day, UserSelectedTime.Value.Hour, UserSelectedTime.Value.Minute, UserSelectedTime.Value.Second);
            }


            if (canDriver.WriteRealTimeClock(dt))
            {
                MessageBox.Show("Controller datetime has been set successfully", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                Init_SetupView();
            }
            else
            {
                MessageBox.Show("Unable to set controller datetime. Please try again.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
