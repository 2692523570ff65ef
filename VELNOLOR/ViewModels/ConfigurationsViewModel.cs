/*
 * Backs the configuration screen, which shows a controller model's config and functional
 * parameters in seven category grids and moves them between the controller, settings files and a
 * USB drive. Parameter metadata comes from the configuration service. Init_Parameters overlays
 * live controller values, records them in _initialParamValues and calls GroupParameters, which
 * fills or updates the grid collections. Opening a file, from the toolbar or by navigation, goes
 * through LoadSettings into the same _configData and _functionalData fields and regroups them.
 * Send, Save and Write to USB each fold split hour and minute fields back into minutes and gather
 * the seven lists. In Fahrenheit they turn temperatures back to Celsius, and they add lockout
 * bytes built from the IsLocked flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Contracts.ViewModels;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;
using VELNOLOR.DataLink;
using VELNOLOR.Helpers;

using Microsoft.Win32;
using Syncfusion.Data.Extensions;

using Renritia.Common;
using Renritia.Common.Resources;
using static Renritia.Common.Enumerations;

using Renritia.Common.USB;

namespace VELNOLOR.ViewModels
{
    public class ConfigurationsViewModel : _VELNOLORBaseViewModel, INavigationAware
    {
        private readonly IFileService _fileService;
        private readonly IConfiurationService _confiurationService;
        /// <summary>
        /// Grid source for config parameters in the "Alarm Settings" category. GroupParameters
        /// either assigns a new collection here through Set or copies values into the existing
        /// items by name.
        /// </summary>
        public ObservableCollection<Parameter> ConfigAlarmSettingsParameterList
        {
            get { return mConfigAlarmSettingsParameterList; }
            set { Set(ref mConfigAlarmSettingsParameterList, value); }
        }

        /// <summary>
        /// Category sentinel for RefreshParameters: passing this text as the selected category
        /// turns the category filter off.
        /// </summary>
        private readonly string displayAllParameters = "Display All Parameters";
       
        public ObservableCollection<Parameter> ConfigInstallationSettingsParameterList
        {
            get { return mConfigInstallationSettingsParamList; }
            set { Set(ref mConfigInstallationSettingsParamList, value); }
        }
        public ObservableCollection<Parameter> ConfigSetPointSettingsParameterList
        {
            get { return mConfigSetPointSettingsParameterList; }
            set { Set(ref mConfigSetPointSettingsParameterList, value); }
        }
        public ObservableCollection<Parameter> ConfigOtherSettingsParameterList
        {
            get { return mConfigOtherSettingsParameterList; }
            set { Set(ref mConfigOtherSettingsParameterList, value); }
        }
        /// <summary>
        /// Holds the functional "Other Settings" parameters, including split time values edited as
        /// hours and minutes. Send, Save and Write to USB fold those fields back into Value before
        /// reading it.
        /// </summary>
        public ObservableCollection<Parameter> FunctionalOtherSettingsParameterList
        {
            get { return mFunctionalOtherSettingsParameterList; }
            set { Set(ref mFunctionalOtherSettingsParameterList, value); }
        }
        public ObservableCollection<Parameter> FunctionalStartStopSettingsParameterList
        {
            get { return mFunctionalStartStopSettingsParameterList; }
            set { Set(ref mFunctionalStartStopSettingsParameterList, value); }
        }
        public ObservableCollection<Parameter> FunctionalViewPreferenceSettingsParameterList
        {
            get { return mFunctionalViewPreferenceSettingsParameterList; }
            set { Set(ref mFunctionalViewPreferenceSettingsParameterList, value); }
        }
        public Parameter SetPointSelectedItem
        {
            get { return _setPointSelectedItem; }
            set { Set(ref _setPointSelectedItem, value); }
        }
        /// <summary>
        /// ValidateParameters sets this to 0 for a Config parameter and 1 for a Functional one, so
        /// the tab holding the invalid value is brought forward.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return mSelectedTabIndex; }
            set { Set(ref mSelectedTabIndex, value); }
        }
        /// <summary>
        /// Filled by Init_ConfigurationView from the service's model list, with the first entry of
        /// that list left out.
        /// </summary>
        public ObservableCollection<ModelInfo> ConfigModelList { get; private set; } = new ObservableCollection<ModelInfo>();

        /// <summary>
        /// _configData and _functionalData are the parameter sets GroupParameters splits into
        /// grids. They come from the service plus controller values (Init_Parameters), from the
        /// service alone (LoadDefaultConfigData) or from a settings file (LoadSettings).
        /// _functionalLockData holds the FUNC_PARAM_LOCKOUT entries whose bytes give each
        /// functional parameter's IsLocked state; while it is null, GroupParameters leaves IsLocked
        /// untouched.
        /// </summary>
        private IList<Parameter> _functionalData, _configData, _functionalLockData;
        /// <summary>
        /// Name to value snapshot taken when parameters are read. Send compares against it so that
        /// only changed values are transmitted. It is static, so all instances share it, and each
        /// constructor replaces it with an empty dictionary.
        /// </summary>
        private static Dictionary<string, string> _initialParamValues;

        /// <summary>
        /// File handed in by OnNavigatedTo. SaveAndWriteSetFileToUSB reuses its file name and takes
        /// its first path segment as the USB drive to write to.
        /// </summary>
        private FileInfo usbFileInfo;
        private INavigationService mNavigationService;
        private Parameter _setPointSelectedItem;
        private int mSelectedTabIndex;
        /// <summary>
        /// Set to true in the constructor. While it is true, Init_ConfigurationView awaits
        /// LoadDefaultConfigData before starting Init_Parameters.
        /// </summary>
        public volatile bool mIsInitialLoading;
        /// <summary>
        /// True while LoadSettings regroups file data, so that UpdateModelInfoDetails does not
        /// replace that data with the default model's parameters.
        /// </summary>
        private bool mIsOpeningSettingsFile;

        private ObservableCollection<Parameter> mConfigAlarmSettingsParameterList = new ObservableCollection<Parameter>();
        private ObservableCollection<Parameter> mConfigInstallationSettingsParamList = new ObservableCollection<Parameter>();
        private ObservableCollection<Parameter> mConfigSetPointSettingsParameterList = new ObservableCollection<Parameter>();
        private ObservableCollection<Parameter> mConfigOtherSettingsParameterList = new ObservableCollection<Parameter>();
        private ObservableCollection<Parameter> mFunctionalOtherSettingsParameterList = new ObservableCollection<Parameter>();
        private ObservableCollection<Parameter> mFunctionalStartStopSettingsParameterList = new ObservableCollection<Parameter>();
        private ObservableCollection<Parameter> mFunctionalViewPreferenceSettingsParameterList = new ObservableCollection<Parameter>();

        #region Commands
        /// <summary>
        /// Each command is created on first access and the same instance is returned afterwards.
        /// </summary>
        public ICommand DownloadCommand => _downloadCommand ?? (_downloadCommand = new RelayCommand(OnDownloadCommandInvoked));
        public ICommand OpenCommand => _openCommand ?? (_openCommand = new RelayCommand(OnOpenCommandInvoked));
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(OnSaveCommandInvoked));
        public ICommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new RelayCommand(OnRefreshCommandInvoked));
        public ICommand ResetCommand => _resetCommand ?? (_resetCommand = new RelayCommand(OnResetCommandInvoked));

        public ICommand SendCommand => _sendCommand ?? (_sendCommand = new RelayCommand(OnSendCommandInvoked));
        private ICommand _downloadCommand;
        private ICommand _openCommand;
        private ICommand _saveCommand, _refreshCommand, _resetCommand, _sendCommand;
        #endregion

        /// <summary>
        /// Parameter names that GroupParameters removes from the config Other Settings grid after
        /// grouping.
        /// </summary>
        private List<string> hideParams = new List<string> { "ADDITIONAL_DATA" };

        /// <summary>
        /// Creates the settings folder and resets the shared initial-value snapshot. It registers
        /// the seven collections for cross-thread use before Init_ConfigurationView starts, because
        /// that method runs Init_Parameters on a worker thread. Init_ConfigurationView is not
        /// awaited, so the constructor returns while the model list and parameters are still
        /// loading.
        /// </summary>
        public ConfigurationsViewModel(IConfiurationService confiurationService, IFileService fileService, INavigationService navigationService)
         : base(VELNOLOR.Properties.Resources.ConfigurationsPageTitle_Online)
        {
            mIsInitialLoading = true;
            _confiurationService = confiurationService;
            _fileService = fileService;
            _fileService.CreateDirIfNotExists(Configurations_FilePath);
            _initialParamValues = new Dictionary<string, string>();
            mNavigationService = navigationService;
            EnableDataGridSync();
            Init_ConfigurationView();
        }
        /// <summary>
        /// Single lock object shared by all seven collection registrations in EnableDataGridSync.
        /// </summary>
        readonly object mLock = new object();
        /// <summary>
        /// Lets the grids accept changes to these lists from a worker thread, since Init_Parameters
        /// is started with Task.Run. The registration belongs to these instances, so a
        /// list that GroupParameters replaces is not covered by this call.
        /// </summary>
        private void EnableDataGridSync()
        {
            BindingOperations.EnableCollectionSynchronization(ConfigAlarmSettingsParameterList, mLock);
            BindingOperations.EnableCollectionSynchronization(ConfigInstallationSettingsParameterList, mLock);
            BindingOperations.EnableCollectionSynchronization(ConfigSetPointSettingsParameterList, mLock);
            BindingOperations.EnableCollectionSynchronization(ConfigOtherSettingsParameterList, mLock);
            BindingOperations.EnableCollectionSynchronization(FunctionalViewPreferenceSettingsParameterList, mLock);
            BindingOperations.EnableCollectionSynchronization(FunctionalStartStopSettingsParameterList, mLock);
            BindingOperations.EnableCollectionSynchronization(FunctionalOtherSettingsParameterList, mLock);
        }
        /// <summary>
        /// Acts only on a FileInfo for a file that exists; null or any other parameter leaves the
        /// page as it is. After a successful load, the Open, Save, Refresh and Reset buttons are
        /// hidden and Write to USB is shown, with saving into the application's Settings folder
        /// selected by default.
        /// </summary>
        public async void OnNavigatedTo(object parameter)
        {
            if (parameter == null)
                return;
            if (parameter.GetType() != typeof(FileInfo))
                return;

            usbFileInfo = (FileInfo)parameter;

            if (usbFileInfo == null || !usbFileInfo.Exists)
                return;

            // OpenSettingsFile returns false when the file has no readable setup, when its mapping
            // id does not parse, or when the user declines loading another model's parameters.
            bool isSettingsOpened = await OpenSettingsFile(usbFileInfo.FullName);
            if (!isSettingsOpened)
            {
                MessageBox.Show("Invalid Settings File", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            ModelInfoViewModel.IsOpenButtonVisible = false;
            ModelInfoViewModel.IsSaveButtonVisible = false;
            ModelInfoViewModel.IsRefeshButtonVisible = false;
            ModelInfoViewModel.IsResetButtonVisible = false;
            ModelInfoViewModel.AppSettingsFolderPath = "Save to \"" + Path.Combine(Members.AppDataFolder, "Settings") + "\".";

            ModelInfoViewModel.IsWriteToUSBVisible = true;
            ModelInfoViewModel.SaveToAppFolder = true;
            // Write to USB is wired only here, so it exists only for files that arrive through
            // navigation.
            ModelInfoViewModel.WriteToUSBCommand = new RelayCommand(() => OnWriteToUSB());
        }

        public void OnNavigatedFrom()
        {

        }
        private bool mIsSendButtonEnabled;
        /// <summary>
        /// Cleared while Init_ConfigurationView loads and set again once it finishes.
        /// </summary>
        public bool IsSendButtonEnabled { get { return mIsSendButtonEnabled; } set { Set(ref mIsSendButtonEnabled, value); } }
        private void OnWriteToUSB()
        {
            SaveAndWriteSetFileToUSB();
        }
        #region Actions

        /// <summary>
        /// Hands this page's commands to the shared ModelInfoViewModel toolbar. Send is exposed
        /// through SendCommand instead, and Write to USB is wired in OnNavigatedTo.
        /// </summary>
        public override void Init_ButtonActions()
        {
            ModelInfoViewModel.DownloadCommand = DownloadCommand;
            ModelInfoViewModel.SaveCommand = SaveCommand;
            ModelInfoViewModel.OpenCommand = OpenCommand;
            ModelInfoViewModel.RefreshCommand = RefreshCommand;
            ModelInfoViewModel.ResetCommand = ResetCommand;
        }

        /// <summary>
        /// Checks only parameters whose DataType is float; all others pass unchecked. A null or
        /// empty sequence counts as invalid, so Save and Send stop without a message. The first
        /// failure switches to the tab holding that parameter, shows one message and returns false,
        /// so later parameters are not checked.
        /// </summary>
        private bool ValidateParameters(IEnumerable<Parameter> modifiedParams)
        {
            if (modifiedParams == null || modifiedParams.Count() == 0)
                return false;
            float value;
            foreach (var paraminfo in modifiedParams)
            {
                if (paraminfo.DataType != typeof(float))
                    continue;

                value = -1;
                if (!float.TryParse(paraminfo.Value, out value))
                {
                    if (paraminfo.ParameterType == ParameterType.Config.ToString())
                        SelectedTabIndex = 0;
                    else if (paraminfo.ParameterType == ParameterType.Functional.ToString())
                        SelectedTabIndex = 1;

                    MessageBox.Show("Invalid " + paraminfo.DisplayName + " Value", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // Both bounds are inclusive: with a minimum of 0 and a maximum of 100, a value of
                // 100 passes and 100.5 fails.
                if (value < paraminfo.GetMinValue || value > paraminfo.GetMaxValue)
                {
                    if (paraminfo.ParameterType == ParameterType.Config.ToString())
                        SelectedTabIndex = 0;
                    else if (paraminfo.ParameterType == ParameterType.Functional.ToString())
                        SelectedTabIndex = 1;
                    MessageBox.Show(string.Format("{0} should be between {1} and {2}.", paraminfo.DisplayName, paraminfo.GetMinValue.ToString(), paraminfo.GetMaxValue.ToString()), ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                // Cross-check within the same sequence: MINIMUM_SETPOINT must not exceed
                // MAXIMUM_SETPOINT. For example, 45 against 40 fails, while equal values pass. A
                // missing or unparseable maximum skips this check.
                if (paraminfo.Name == "MINIMUM_SETPOINT")
                {
                    var maxSetPoint = modifiedParams.FirstOrDefault(x => x.Name == "MAXIMUM_SETPOINT");

                    if (maxSetPoint != null)
                    {
                        float maxSetPointValue;
                        if (float.TryParse(maxSetPoint.Value, out maxSetPointValue))
                        {
                            if (value > maxSetPointValue)
                            {
                                SelectedTabIndex = 0;
                                MessageBox.Show(string.Format("{0} : {1} should be less than {2} : {3}.",
                                                              paraminfo.DisplayName,
                                                              value,
                                                              maxSetPoint.DisplayName,
                                                              maxSetPointValue), ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Does nothing when no controller is connected. Otherwise it validates all seven grids and
        /// sends only the values that differ from the snapshot taken at load. It then sends the
        /// four lockout bytes rebuilt from the functional IsLocked flags and reloads from the
        /// controller. In demo mode nothing is sent and no refresh follows.
        /// </summary>
        private void OnSendCommandInvoked()
        {
            if (ModelInfoViewModel.IsControllerConnetced)
            {
                // Split parameters are edited as hours and minutes but stored as total minutes;
                // for example, 2 h and 30 min become "150".
                foreach (var paraminfo in FunctionalOtherSettingsParameterList)
                {
                    if (paraminfo.IsSplitValue)
                    {
                        var hours = Convert.ToInt32(paraminfo.HourValue);
                        var minutes = Convert.ToInt32(paraminfo.MinuteValue);
                        var totalMinutes = ((hours * 60) + minutes);
                        paraminfo.Value = totalMinutes.ToString();
                    }
                }
                // Concat is lazy, so every enumeration of modifiedParams reads the current grid
                // contents again.
                var modifiedParams = (ConfigAlarmSettingsParameterList
                                     .Concat(ConfigInstallationSettingsParameterList)
                                     .Concat(ConfigSetPointSettingsParameterList)
                                     .Concat(ConfigOtherSettingsParameterList)
                                     .Concat(FunctionalViewPreferenceSettingsParameterList)
                                     .Concat(FunctionalStartStopSettingsParameterList)
                                     .Concat(FunctionalOtherSettingsParameterList));

                if (!ValidateParameters(modifiedParams))
                    return;

                // Values are first turned back to Celsius, then inner-joined on name with the
                // snapshot. Names missing from the snapshot are dropped and unchanged values are
                // filtered out. For example, snapshot {A:"5", B:"7"} against current {A:"5",
                // B:"8"} sends only B:"8". The comparison is on strings, so "5" and "5.0" count as
                // different.
                var modifiedKeyValueDict = GetParamsWithConversion(modifiedParams)
                                           .Join(_initialParamValues, modified => modified.Key, org => org.Key, (modified, org) => new { modified, org })
                                           .Where(x => x.modified.Value != x.org.Value)
                                           .Select(x => x.modified)
                                           .ToDictionary(x => x.Key, x => x.Value);

                // The dictionary must be non-empty, so a Send with no edits skips this call.
                if (modifiedKeyValueDict != null && modifiedKeyValueDict.Count > 0 && !IsDemoMode)
                    ControllerServiceInstance.SetConfig_FunctionalParamValuesToController(modifiedKeyValueDict);

                if (!IsDemoMode)
                {
                    // Lockout bytes are not compared with the snapshot, so every Send outside demo
                    // mode writes all groups that appear.
                    var functionalParams = new ObservableCollection<Parameter>(FunctionalViewPreferenceSettingsParameterList
                                                                               .Concat(FunctionalStartStopSettingsParameterList)
                                                                               .Concat(FunctionalOtherSettingsParameterList));
                    var lockoutParams = AddFuncParamLockoutBytes(functionalParams);
                    var functionlocks = new Dictionary<string, string>();
                    foreach (var lockParam in lockoutParams)
                    {
                        functionlocks.Add(lockParam.Name, lockParam.Value);
                    }
                    ControllerServiceInstance.SetConfig_FunctionalParamValuesToController(functionlocks);
                    MessageBox.Show("Sent Successfully", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    OnRefreshCommandInvoked();
                }
            }
        }

        /// <summary>
        /// Builds one FUNC_PARAM_LOCKOUTn byte parameter for each lockout group 1 to 4 by summing
        /// the bit value of each locked member's LockOutBitOffset. Members of any other group, such
        /// as 0, add nothing. Example: group 1 members at offsets 0 (locked), 1 (unlocked) and 2
        /// (locked) give "1", then "1", then "5".
        /// </summary>
        private ObservableCollection<Parameter> AddFuncParamLockoutBytes(ObservableCollection<Parameter> allFunctionalParameters)
        {
            ObservableCollection<Parameter> funcParamLockoutParameterList = new ObservableCollection<Parameter>();

            ////Value = lockoutBitPos that needs to be 1
            int[] bitFromBitPos = new int[] { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80, 0x100 };

            // LockOutBitOffset indexes the bit table, so it must lie between 0 and 8; offset 3
            // contributes 8.
            foreach (var funcParam in allFunctionalParameters)
            {
                // The first member seen for a group creates that group's entry; later members only
                // add their bit to it.
                var existingParam = funcParamLockoutParameterList.Where(x => x.FunctionalLockOut == funcParam.FunctionalLockOut).FirstOrDefault();

                if (existingParam == null)
                {
                    switch (funcParam.FunctionalLockOut)
                    {
                        case 1:
                            funcParamLockoutParameterList.Add(new Parameter()
                            {
                                Name = "FUNC_PARAM_LOCKOUT1",
                                DataType = typeof(byte),
                                Value = funcParam.IsLocked ? bitFromBitPos[funcParam.LockOutBitOffset].ToString() : "0",
                                ParameterType = ParameterType.Functional.ToString(),
                                FunctionalLockOut = 1,
                                IntellisetId = 38
                            });
                            break;
                        case 2:
                            funcParamLockoutParameterList.Add(new Parameter()
                            {
                                Name = "FUNC_PARAM_LOCKOUT2",
                                DataType = typeof(byte),
                                Value = funcParam.IsLocked ? bitFromBitPos[funcParam.LockOutBitOffset].ToString() : "0",
                                ParameterType = ParameterType.Functional.ToString(),
                                FunctionalLockOut = 2,
                                IntellisetId = 39
                            });
                            break;
                        case 3:
                            funcParamLockoutParameterList.Add(new Parameter()
                            {
                                Name = "FUNC_PARAM_LOCKOUT3",
                                DataType = typeof(byte),
                                Value = funcParam.IsLocked ? bitFromBitPos[funcParam.LockOutBitOffset].ToString() : "0",
                                ParameterType = ParameterType.Functional.ToString(),
                                FunctionalLockOut = 3,
                                IntellisetId = 40
                            });
                            break;
                        case 4:
                            funcParamLockoutParameterList.Add(new Parameter()
                            {
                                Name = "FUNC_PARAM_LOCKOUT4",
                                DataType = typeof(byte),
                                Value = funcParam.IsLocked ? bitFromBitPos[funcParam.LockOutBitOffset].ToString() : "0",
                                ParameterType = ParameterType.Functional.ToString(),
                                FunctionalLockOut = 4,
                                IntellisetId = 41
                            });
                            break;
                    }
                }
                else
                {
                    // A later member that is unlocked leaves the running value unchanged. A value
                    // that fails to parse counts as 0 before the bit is added.
                    int intValue = 0;
                    int.TryParse(existingParam.Value, out intValue);
                    existingParam.Value = funcParam.IsLocked ? (intValue + bitFromBitPos[funcParam.LockOutBitOffset]).ToString() : existingParam.Value;
                }
            }

            return funcParamLockoutParameterList;

        }
        /// <summary>
        /// Builds a name to value map for sending. In Celsius, values pass through as they are. In
        /// Fahrenheit, parameters whose UnitType is Temperature are converted back to Celsius and
        /// written with default double formatting. Any other unit setting yields an empty map. Add
        /// throws when two parameters share a name.
        /// </summary>
        private Dictionary<string, string> GetParamsWithConversion(IEnumerable<Parameter> parameters)
        {
            Dictionary<string, string> parameterKeyValues = new Dictionary<string, string>();
            if (Members.TemperatureUnit == Temperature.Celsius)
            {
                foreach (var parameter in parameters)
                {
                    parameterKeyValues.Add(parameter.Name, parameter.Value);
                }
            }
            else if (Members.TemperatureUnit == Temperature.Fahrenheit)
            {
                foreach (var parameter in parameters)
                {
                    if (parameter.UnitType == ParameterUnitType.Temperature)
                    {
                        var value = UnitsValueConverter.ConvertTemperatureTo(Convert.ToDouble(parameter.Value), Temperature.Celsius);
                        parameterKeyValues.Add(parameter.Name, value.ToString());
                    }
                    else
                    {
                        parameterKeyValues.Add(parameter.Name, parameter.Value);
                    }
                }
            }
            return parameterKeyValues;
        }

        /// <summary>
        /// Clears the opened-file banner, reloads the view from the service and the controller,
        /// then refreshes the model info when connected. The method is async void, so callers such
        /// as OnSendCommandInvoked continue without waiting for it.
        /// </summary>
        private async void OnRefreshCommandInvoked()
        {
            ShowOpenedFileInfo(false, string.Empty);
            await Init_ConfigurationView();
            if (ModelInfoViewModel.IsControllerConnetced) base.UpdateModelInfoDetails(false);
        }

        /// <summary>
        /// LoadDefaultConfigData is started without await. It reloads parameter metadata from the
        /// service with no controller values and leaves the snapshot as it was.
        /// </summary>
        private void OnResetCommandInvoked()
        {
            LoadDefaultConfigData();
        }
        /// <summary>
        /// With no controller connected and no file being opened, loads the default model info and
        /// restarts Init_Parameters without awaiting it. The base call always receives false,
        /// whatever argument was passed.
        /// </summary>
        public override void UpdateModelInfoDetails(bool isShowCurrentFile)
        {
            if (!mIsOpeningSettingsFile && !ModelInfoViewModel.IsControllerConnetced)
            {
                GetDefaultModelInfo(_confiurationService);
                Init_Parameters();
            }

            base.UpdateModelInfoDetails(false);
        }

        /// <summary>
        /// Loads the file only when the dialog is confirmed and the file can be opened for reading.
        /// </summary>
        private async void OnOpenCommandInvoked()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                InitialDirectory = Configurations_FilePath,
                Filter = DefaultVELNOLORConstants.Configurations_File_FILTER_TYPE
            };

            if (openFileDialog.ShowDialog(ShellWindow).GetValueOrDefault() && !IsFileInUse(openFileDialog.FileName))
            {
                string selectedFileName = openFileDialog.FileName;
                await OpenSettingsFile(selectedFileName);
                ShowOpenedFileInfo(true, selectedFileName);
            }
        }

        /// <summary>
        /// Folds split fields, validates, and writes the seven grids plus lockout bytes to a
        /// settings file for the current model. The file name is checked twice: FileOk keeps the
        /// dialog open on a name that is too long, and HandlingSaveDialog checks again after the
        /// dialog closes. ModelList.First throws if no model matches ModelMappingID.
        /// </summary>
        private void OnSaveCommandInvoked()
        {
            SaveFileDialog savefiledialog;

            foreach (var paraminfo in FunctionalOtherSettingsParameterList)
            {
                if (paraminfo.IsSplitValue)
                {
                    var hours = Convert.ToInt32(paraminfo.HourValue);
                    var minutes = Convert.ToInt32(paraminfo.MinuteValue);
                    var totalMinutes = ((hours * 60) + minutes);
                    paraminfo.Value = totalMinutes.ToString();
                }
            }

            var modifiedParams = (ConfigAlarmSettingsParameterList
                                 .Concat(ConfigInstallationSettingsParameterList)
                                 .Concat(ConfigSetPointSettingsParameterList)
                                 .Concat(ConfigOtherSettingsParameterList)
                                 .Concat(FunctionalViewPreferenceSettingsParameterList)
                                 .Concat(FunctionalStartStopSettingsParameterList)
                                 .Concat(FunctionalOtherSettingsParameterList));
            if (!ValidateParameters(modifiedParams))
                return;

            ModelInfo selectedModel = ModelList.First(x => x.MappingID == ModelMappingID);

            savefiledialog = new SaveFileDialog
            {
                InitialDirectory = Configurations_FilePath,
                Title = MessageResource.CopyIntelliset,
                Filter = DefaultVELNOLORConstants.Configurations_File_FILTER_TYPE,
                RestoreDirectory = true,
                FileName = selectedModel.CurrentFile
            };

            savefiledialog.FileOk += ValidateFileName;

            if (savefiledialog.ShowDialog(ShellWindow).GetValueOrDefault())
            {
                FileInfo fileInfo;
                if (!HandlingSaveDialog(savefiledialog, out fileInfo))
                    return;
                List<Parameter> parametersToWrite = GetParametersToWrite(modifiedParams);

                SettingsAdapter settingsAdapter = new SettingsAdapter
                {
                    ModelNumber = selectedModel.UnitModelNumber
                };
                // The result of WriteSetup chooses between the success message with the path and a
                // try-again message.
                MessageBox.Show(settingsAdapter.Setup.WriteSetup(savefiledialog.FileName, selectedModel.UnitModelNumber, ModelMappingID, parametersToWrite) ? MessageResource.SaveSuccesfullMessage + Environment.NewLine + "Path: " + savefiledialog.FileName : "File not saved. Try again", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// What a settings file holds for the screen's parameters (Save and Write to USB).
        /// </summary>
        private List<Parameter> GetParametersToWrite(IEnumerable<Parameter> modifiedParams)
        {
            List<Parameter> parametersToWrite;
            // In Fahrenheit, each parameter is copied with GetCopy before its temperature goes
            // back to Celsius, so the grids keep showing Fahrenheit. In Celsius, the grid
            // instances themselves are returned.
            if (Members.TemperatureUnit == Temperature.Fahrenheit)
            {
                parametersToWrite = modifiedParams.ToList().ConvertAll(x => x.GetCopy());
                foreach (var p in parametersToWrite)
                {
                    if (p.UnitType == ParameterUnitType.Temperature)
                    {
                        p.Value = UnitsValueConverter.ConvertTemperatureTo(Convert.ToDouble(p.Value), Temperature.Celsius).ToString();
                    }
                }
            }
            else
                parametersToWrite = modifiedParams.ToList();
            // Lockout bytes come from every parameter in the list that has a lockout group from 1
            // to 4, and they are appended to the list. The file therefore carries a
            // FUNC_PARAM_LOCKOUTn entry for each group that appears.
            var funcLockVals = AddFuncParamLockoutBytes(FunctionalExtensions.ToObservableCollection(parametersToWrite));
            foreach (var lockFunc in funcLockVals)
            {
                parametersToWrite.Add(lockFunc);
            }
            return parametersToWrite;
        }

        /// <summary>
        /// FileOk handler: setting Cancel keeps the save dialog open so the user can shorten the
        /// name. The 25-character limit is the same one HandlingSaveDialog applies.
        /// </summary>
        private void ValidateFileName(object sender, CancelEventArgs e)
        {
            FileInfo fileInfo = new FileInfo((sender as SaveFileDialog).FileName);
            if (fileInfo.Name.Trim(fileInfo.Extension.ToCharArray()).Length > 25)
            {
                e.Cancel = true;
                MessageBox.Show("File Name should not exceed 25 characters.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Writes the current grids to a settings file, then copies it to the USB drive the opened
        /// file came from. The file keeps the name of the file opened from USB, falling back to the
        /// model's CurrentFile plus ".cfg". With SaveToAppFolder it goes into the application's
        /// Settings folder, otherwise into the temp folder. On success the page navigates to the
        /// USB operations view.
        /// </summary>
        private void SaveAndWriteSetFileToUSB()
        {
            ModelInfo selectedModel = ModelList.First(x => x.MappingID == ModelMappingID);

            string fileToWrite;
            var fileName = string.Empty;
            if (usbFileInfo != null)
            {
                var pathParts = usbFileInfo.FullName.Split('\\');
                fileName = pathParts[pathParts.Length - 1];
            }
            if (string.IsNullOrWhiteSpace(fileName))
                fileName = selectedModel.CurrentFile + ".cfg";

            if (ModelInfoViewModel.SaveToAppFolder)
                fileToWrite = Path.Combine(Members.AppDataFolder, "Settings", fileName);
            else
                fileToWrite = Path.Combine(Path.GetTempPath(), fileName);

            SettingsAdapter settingsAdapter = new SettingsAdapter();
            settingsAdapter.ModelNumber = selectedModel.UnitModelNumber;

            foreach (var paraminfo in FunctionalOtherSettingsParameterList)
            {
                if (paraminfo.IsSplitValue)
                {
                    var hours = Convert.ToInt32(paraminfo.HourValue);
                    var minutes = Convert.ToInt32(paraminfo.MinuteValue);
                    var totalMinutes = ((hours * 60) + minutes);
                    paraminfo.Value = totalMinutes.ToString();
                }
            }

            var modifiedParams = (ConfigAlarmSettingsParameterList
                                 .Concat(ConfigInstallationSettingsParameterList)
                                 .Concat(ConfigSetPointSettingsParameterList)
                                 .Concat(ConfigOtherSettingsParameterList)
                                 .Concat(FunctionalViewPreferenceSettingsParameterList)
                                 .Concat(FunctionalStartStopSettingsParameterList)
                                 .Concat(FunctionalOtherSettingsParameterList));

            var validation = settingsAdapter.Setup.WriteSetup(fileToWrite, selectedModel.UnitModelNumber, ModelMappingID, GetParametersToWrite(modifiedParams));

            // The USB copy happens only while the Write to USB button is shown, which
            // OnNavigatedTo sets. The message reports the result of WriteSetup in either case.
            if (ModelInfoViewModel.IsWriteToUSBVisible)
            {
                if (validation)
                {
                    USBManager usbManager = new USBManager();
                    USBDeviceInfo deviceInfo = new USBDeviceInfo();
                    var pathParts = usbFileInfo.FullName.Split("\\");
                    deviceInfo.USBDriveName = pathParts[0];
                    usbManager.WriteConfigFileToDevice(deviceInfo, fileToWrite);
                }
            }

            MessageBox.Show(validation ? "Successfully written to USB" : "File not saved. Try again", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);

            if (validation)
            {
                mNavigationService.NavigateTo(typeof(USBOperationsViewModel).FullName, null, false);
            }
        }
        /// <summary>
        /// Returns true when the chosen name without its extension has at most 25 characters, so a
        /// 25-letter name passes and a 26-letter one fails. Otherwise it warns, reopens the dialog
        /// with that file name and checks the new choice recursively, leaving fiTemp with the
        /// latest choice. Cancelling returns false. Every branch of the loop ends it, so each level
        /// shows the dialog at most once.
        /// </summary>
        private bool HandlingSaveDialog(SaveFileDialog savefile, out FileInfo fiTemp)
        {
            bool isValidFile = true;
            fiTemp = new FileInfo(savefile.FileName);

            if (fiTemp.Name.Replace(fiTemp.Extension, string.Empty).Length > 25)
            {
                isValidFile = false;
                MessageBox.Show(MessageResource.SaveFileNameLimitation, ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                bool retry = true;
                while (retry)
                {
                    savefile.FileName = fiTemp.Name;
                    if (savefile.ShowDialog().GetValueOrDefault())
                    {
                        if (HandlingSaveDialog(savefile, out fiTemp))
                        {
                            retry = false;
                            isValidFile = true;
                            CANLogger.WriteLog("User has saved the file, whose length is less tha 25");
                        }
                        else
                        { retry = false; break; }
                    }
                    else
                    {
                        retry = false; break;
                    }
                }
                return isValidFile;
            }
            return isValidFile;
        }

        private void OnDownloadCommandInvoked()
        {

        }
        /// <summary>
        /// Reloads config and functional parameter metadata for the current model from the service
        /// and regroups it, without controller values and without a new snapshot.
        /// </summary>
        async Task LoadDefaultConfigData()
        {

            _configData = await _confiurationService.GetConfigurationParameters(ModelMappingID);
            _functionalData = await _confiurationService.GetFunctionalParameters(ModelMappingID);
            GroupParameters();
        }

        #endregion
        /// <summary>
        /// Disables the toolbar and Send, loads model and controller info, and refreshes the model
        /// list. When a controller is connected with a valid model, it reads the parameters on a
        /// worker thread. A connected controller set to the blank model stops the method early,
        /// which leaves IsBusy set and the buttons disabled.
        /// </summary>
        private async Task Init_ConfigurationView()
        {

            IsBusy = true;
            IsSendButtonEnabled = false;
            ModelInfoViewModel.IsRefreshButtonEnabled = false;
            ModelInfoViewModel.IsResetButtonEnabled = false;
            ModelInfoViewModel.IsSaveButtonEnabled = false;
            ModelInfoViewModel.IsOpenButtonEnabled = false;
            ShowOpenedFileInfo(false, string.Empty);

            SetModels(_confiurationService);
            Init_ControllerInfo(false);

            if (ModelInfoViewModel.IsControllerConnetced && ModelMappingID == (int)Renritia.Common.Data.SystemConfigData.ModelMappingId.BLANK_MODEL)
            {
                MessageBox.Show("BLANKMODEL is set on controller. Please change the model using system setup and try again.", "System Information", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            var modelList = await _confiurationService.GetModelList();

            ConfigModelList = new ObservableCollection<ModelInfo>(modelList);
            // The first entry of the service's model list is removed before binding.
            ConfigModelList.RemoveAt(0);

            // Clearing on a model change makes GroupParameters see a count of 0 and build fresh
            // collections for the new model, instead of copying values into the old items by name.
            if (ModelMappingID != SelectedModel)
            {
                ConfigAlarmSettingsParameterList?.Clear();
                ConfigInstallationSettingsParameterList.Clear();
                ConfigSetPointSettingsParameterList?.Clear();
                ConfigOtherSettingsParameterList?.Clear();
                FunctionalViewPreferenceSettingsParameterList?.Clear();
                FunctionalStartStopSettingsParameterList?.Clear();
                FunctionalOtherSettingsParameterList?.Clear();
            }

            SelectedModel = ModelMappingID;
            // A read happens only with a connected controller and a non-negative mapping id;
            // otherwise the grids keep what they held. Init_Parameters runs through Task.Run,
            // which is why EnableDataGridSync registers the collections.
            if (ModelInfoViewModel.IsControllerConnetced && ModelMappingID >= 0)
            {
                if (mIsInitialLoading)
                    await LoadDefaultConfigData();
                await Task.Run(Init_Parameters);
            }

            ModelInfoViewModel.IsRefreshButtonEnabled = true;
            ModelInfoViewModel.IsResetButtonEnabled = true;
            ModelInfoViewModel.IsSaveButtonEnabled = true;
            ModelInfoViewModel.IsOpenButtonEnabled = true;
            IsSendButtonEnabled = true;

            IsBusy = false;
        }

        /// <summary>
        /// Dictionary.Add throws if a name repeats, including a name present in both the config and
        /// the functional data. The snapshot must therefore be cleared before each fill.
        /// </summary>
        private static void Add_InitialParamValues(IEnumerable<Parameter> list)
        {
            foreach (var item in list)
            {
                _initialParamValues.Add(item.Name, item.Value);
            }
        }

        /// <summary>
        /// For a valid model, fetches metadata from the service and overwrites its values with the
        /// controller's unless in demo mode or disconnected. It then snapshots the values and
        /// groups them. _functionalLockData is refreshed only in the controller branch, so
        /// otherwise it keeps its previous contents. A negative mapping id leaves everything
        /// unchanged.
        /// </summary>
        private async Task Init_Parameters()
        {
            if (ModelMappingID >= 0)
            {
                _configData?.Clear();
                _functionalData?.Clear();

                _configData = await _confiurationService.GetConfigurationParameters(ModelMappingID);
                _functionalData = await _confiurationService.GetFunctionalParameters(ModelMappingID);


                if (!IsDemoMode && ModelInfoViewModel.IsControllerConnetced)
                {
                    ControllerServiceInstance.GetConfig_FunctionalParamValuesFromController(_configData);
                    ControllerServiceInstance.GetConfig_FunctionalParamValuesFromController(_functionalData);
                    _functionalLockData = _functionalData.Where(x => x.Name.Contains("FUNC_PARAM_LOCKOUT")).ToList();
                }
                // The snapshot is taken before GroupParameters converts temperatures in place. It
                // therefore holds values in the units that Send produces after converting back.
                _initialParamValues.Clear();
                Add_InitialParamValues(_configData);
                Add_InitialParamValues(_functionalData);
                GroupParameters();
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Splits _configData and _functionalData into the seven grid lists by Category. When a
        /// list is empty or its count differs from its category's, it gets a new collection built
        /// from the matching items. Otherwise the existing items receive Value, and for functional
        /// lists also IsLocked, copied by name. The bound instances then stay, and items missing
        /// from the source keep their old values. Parameter objects and _functionalData are changed
        /// in place.
        /// </summary>
        private void GroupParameters()
        {
            try
            {
                #region Config Parameters

                var alarmSettingsParameters = _configData.Where(s => s.Category == "Alarm Settings");

                if (ConfigAlarmSettingsParameterList == null || ConfigAlarmSettingsParameterList.Count == 0 || alarmSettingsParameters.ToList().Count != ConfigAlarmSettingsParameterList.Count)
                {
                    ConfigAlarmSettingsParameterList = new ObservableCollection<Parameter>(alarmSettingsParameters);
                }
                else
                {
                    foreach (var paramInfo in ConfigAlarmSettingsParameterList)
                    {
                        var param = alarmSettingsParameters.FirstOrDefault(x => x.Name == paramInfo.Name);

                        if (param != null)
                        {
                            paramInfo.Value = param.Value;
                        }
                    }
                }

                var installationSettingsParameters = _configData.Where(s => s.Category == "Installation Settings");

                if (ConfigInstallationSettingsParameterList == null || ConfigInstallationSettingsParameterList.Count == 0 || installationSettingsParameters.ToList().Count != ConfigInstallationSettingsParameterList.Count)
                {
                    ConfigInstallationSettingsParameterList = new ObservableCollection<Parameter>(installationSettingsParameters);
                }
                else
                {
                    foreach (var paramInfo in ConfigInstallationSettingsParameterList)
                    {
                        var param = installationSettingsParameters.FirstOrDefault(x => x.Name == paramInfo.Name);

                        if (param != null)
                        {
                            paramInfo.Value = param.Value;
                        }
                    }
                }
                // Set point and config Other Settings pass through temperature conversion before
                // grouping; alarm and installation settings do not.
                var setPointSettingsParameters = _configData.Where(s => s.Category == "Set Point(s) & Range Lock");

                ValidateUnitConversion(setPointSettingsParameters);

                if (ConfigSetPointSettingsParameterList == null || ConfigSetPointSettingsParameterList.Count == 0 || setPointSettingsParameters.ToList().Count != ConfigSetPointSettingsParameterList.Count)
                {
                    ConfigSetPointSettingsParameterList = new ObservableCollection<Parameter>(setPointSettingsParameters);
                }
                else
                {
                    foreach (var paramInfo in ConfigSetPointSettingsParameterList)
                    {
                        var param = setPointSettingsParameters.FirstOrDefault(x => x.Name == paramInfo.Name);

                        if (param != null)
                        {
                            paramInfo.Value = param.Value;
                        }
                    }
                }
                var otherSettingsParameters = _configData.Where(s => s.Category == "Other Settings");

                ValidateUnitConversion(otherSettingsParameters);

                if (ConfigOtherSettingsParameterList == null || ConfigOtherSettingsParameterList.Count == 0 || otherSettingsParameters.ToList().Count != ConfigOtherSettingsParameterList.Count)
                {
                    ConfigOtherSettingsParameterList = new ObservableCollection<Parameter>(otherSettingsParameters);
                }
                else
                {
                    foreach (var paramInfo in ConfigOtherSettingsParameterList)
                    {
                        var param = otherSettingsParameters.FirstOrDefault(x => x.Name == paramInfo.Name);

                        if (param != null)
                        {
                            paramInfo.Value = param.Value;
                        }
                    }
                }
                // The hidden names are removed after any rebuild. The config Other Settings list
                // is then shorter than its category by the number removed, so every later call
                // rebuilds it instead of updating it in place.
                foreach (string name in hideParams)
                {
                    var param = ConfigOtherSettingsParameterList.Where(x => x.Name == name).FirstOrDefault();
                    if (param != null)
                        ConfigOtherSettingsParameterList.Remove(param);
                }

                #endregion

                #region Functional Parameters

                //Read the Lockout bytes and populate the IsLocked values for each functional parameters
                if (_functionalLockData != null)
                {
                    // Each member with a nonzero lockout group passes its group's lockout byte and
                    // its LockOutBitOffset to GetBitFromByte; a nonzero result marks it locked. A
                    // group with no lockout entry leaves the member unlocked.
                    foreach (var param in _functionalData)
                    {
                        if (param.FunctionalLockOut == 0)
                            continue;
                        byte isLocked = 0x00;
                        var existingParam = _functionalLockData.Where(x => x.FunctionalLockOut == param.FunctionalLockOut).FirstOrDefault();
                        if (existingParam != null)
                        {
                            isLocked = Renritia.CANManager.Utility.GetBitFromByte(Convert.ToByte(existingParam.Value), Convert.ToByte(param.LockOutBitOffset), 1);
                        }

                        param.IsLocked = Convert.ToBoolean(isLocked);
                    }
                }

                // PRETRIP_TYPE is removed from the functional data itself, so no grid shows it,
                // and sends and saves built from the grids leave it out.
                _functionalData.Remove(_functionalData.Where(x => x.Name == "PRETRIP_TYPE").FirstOrDefault());

                var viewPreferencesParameters = _functionalData.Where(s => s.Category == "View Preferences");

                if (FunctionalViewPreferenceSettingsParameterList == null || FunctionalViewPreferenceSettingsParameterList.Count == 0 || viewPreferencesParameters.ToList().Count != FunctionalViewPreferenceSettingsParameterList.Count)
                {
                    FunctionalViewPreferenceSettingsParameterList = new ObservableCollection<Parameter>(viewPreferencesParameters);
                }
                else
                {
                    foreach (var paramInfo in FunctionalViewPreferenceSettingsParameterList)
                    {
                        var param = viewPreferencesParameters.FirstOrDefault(x => x.Name == paramInfo.Name);

                        if (param != null)
                        {
                            paramInfo.Value = param.Value;
                            paramInfo.IsLocked = param.IsLocked;
                        }
                    }
                }

                var startStopSettingsParameters = _functionalData.Where(s => s.Category == "START STOP Settings");

                if (FunctionalStartStopSettingsParameterList == null || FunctionalStartStopSettingsParameterList.Count == 0 || startStopSettingsParameters.ToList().Count != FunctionalStartStopSettingsParameterList.Count)
                {
                    FunctionalStartStopSettingsParameterList = new ObservableCollection<Parameter>(startStopSettingsParameters);
                }
                else
                {
                    foreach (var paramInfo in FunctionalStartStopSettingsParameterList)
                    {
                        var param = startStopSettingsParameters.FirstOrDefault(x => x.Name == paramInfo.Name);

                        if (param != null)
                        {
                            paramInfo.Value = param.Value;
                            paramInfo.IsLocked = param.IsLocked;
                        }
                    }
                }

                // Stored minutes become hour and minute fields: 150 gives 2 and 30. Negative
                // results are clamped to 0, so -90 gives 0 and 0.
                var settingsParameters = _functionalData.Where(s => s.Category == "Other Settings");
                foreach (var paramInfo in settingsParameters)
                {
                    if (paramInfo.IsSplitValue)
                    {
                        var hours = Convert.ToInt32(paramInfo.Value) / 60;
                        var minutes = Convert.ToInt32(paramInfo.Value) % 60;
                        if (hours < 0)
                            hours = 0;
                        if (minutes < 0)
                            minutes = 0;
                        paramInfo.HourValue = hours.ToString();
                        paramInfo.MinuteValue = minutes.ToString();
                    }
                }

                // Conversion runs after the split, so the hour and minute fields come from the
                // unconverted minutes.
                ValidateUnitConversion(settingsParameters);

                if (FunctionalOtherSettingsParameterList == null || FunctionalOtherSettingsParameterList.Count == 0 || settingsParameters.ToList().Count != FunctionalOtherSettingsParameterList.Count)
                {
                    FunctionalOtherSettingsParameterList = new ObservableCollection<Parameter>(settingsParameters);
                }
                else
                {
                    // The in-place update also copies the hour and minute fields, so the split
                    // editors follow the new minutes.
                    foreach (var paramInfo in FunctionalOtherSettingsParameterList)
                    {
                        var param = settingsParameters.FirstOrDefault(x => x.Name == paramInfo.Name);

                        if (param != null)
                        {
                            paramInfo.Value = param.Value;
                            paramInfo.IsLocked = param.IsLocked;
                            if (paramInfo.IsSplitValue)
                            {
                                paramInfo.HourValue = param.HourValue;
                                paramInfo.MinuteValue = param.MinuteValue;
                                paramInfo.IsLocked = param.IsLocked;
                            }
                        }
                    }
                }
                #endregion

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Converts temperature parameters in place to the current display unit. With Fahrenheit,
        /// parameters whose unit text contains C become °F; otherwise, those whose unit text
        /// contains F become °C. Flipping the unit label keeps a second call from converting the
        /// same value again. Any exception silently ends the whole pass, leaving the remaining
        /// parameters unconverted.
        /// </summary>
        private void ValidateUnitConversion(IEnumerable<Parameter> parameters)
        {
            try
            {
                foreach (var param in parameters)
                {
                    if (Members.TemperatureUnit == Temperature.Fahrenheit)
                    {
                        if (!string.IsNullOrEmpty(param.UnitTypeAsString) && param.UnitTypeAsString.ToUpper().Contains("C"))
                        {
                            var value = UnitsValueConverter.ConvertTemperatureTo(Convert.ToDouble(param.Value), Temperature.Fahrenheit);
                            param.Value = value.ToString();
                            param.UnitTypeAsString = "°F";
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(param.UnitTypeAsString) && param.UnitTypeAsString.ToUpper().Contains("F"))
                        {
                            var value = UnitsValueConverter.ConvertTemperatureTo(Convert.ToDouble(param.Value), Temperature.Celsius);
                            param.Value = value.ToString();
                            param.UnitTypeAsString = "°C";
                        }
                    }

                    // The choice labels of AUTO_TEMP_START_TRIGGER are converted as well: the
                    // number before °C or °F is parsed, converted to Fahrenheit, rounded to a
                    // whole number and given a °F suffix, with the same keys.
                    if (param.Name == "AUTO_TEMP_START_TRIGGER" && Members.TemperatureUnit == Temperature.Fahrenheit)
                    {
                        var enumerators = new Dictionary<string, string>();
                        foreach (var item in param.Enumerations)
                        {
                            var enumValue = item.Value;
                            string tempBfrConvert;
                            if (enumValue.Contains("°C"))
                                tempBfrConvert = item.Value.Split("°C")[0];
                            else
                                tempBfrConvert = item.Value.Split("°F")[0];

                            enumValue = ((int)Math.Round(UnitsValueConverter.ConvertTemperatureTo(Convert.ToDouble(tempBfrConvert), Temperature.Fahrenheit))).ToString();
                            enumValue += "°F";
                            enumerators[item.Key] = enumValue;
                        }
                        if (enumerators.Count > 0)
                        {
                            param.Enumerations = enumerators;
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In Fahrenheit mode, converts every value in the dictionary to Celsius, not only
        /// temperatures, and replaces the caller's reference. AUTO_TEMP_START_TRIGGER is rounded
        /// and loses a leading minus, so -3.6 becomes "4". In Celsius mode the dictionary stays as
        /// it was passed.
        /// </summary>
        private void ConvertToCelsius(ref Dictionary<string, string> parameters)
        {
            if (Members.TemperatureUnit == Temperature.Fahrenheit)
            {
                var convertedParameters = new Dictionary<string, string>();
                foreach (var item in parameters)
                {
                    var value = UnitsValueConverter.ConvertTemperatureTo(Convert.ToDouble(item.Value), Temperature.Celsius);
                    if (item.Key == "AUTO_TEMP_START_TRIGGER")
                    {
                        var roundedValue = (int)Math.Round(value);
                        convertedParameters[item.Key] = roundedValue.ToString().TrimStart('-');
                    }
                    else
                        convertedParameters[item.Key] = value.ToString();
                }
                if (convertedParameters.Count > 0)
                {
                    parameters = convertedParameters;
                }
            }
        }

        /// <summary>
        /// Refills the given collection from a copy of the config or functional data, filtered to
        /// selectedCategory unless that is the "Display All Parameters" sentinel. Items are added
        /// one by one to the existing instance, so any binding registration on it is kept.
        /// </summary>
        private void RefreshParameters(ObservableCollection<Parameter> collection, string selectedCategory, bool isConfigParameters = true)
        {
            IList<Parameter> canData = null;

            collection.Clear();

            if (isConfigParameters)
                canData = _configData.ToList();
            else
                canData = _functionalData.ToList();

            if (selectedCategory != displayAllParameters)
                canData = canData.Where(x => x.Category == selectedCategory).ToList();

            foreach (var param in canData)
                collection.Add(param);
        }

        /// <summary>
        /// Probes the file by opening it for reading. An IOException, such as a sharing violation
        /// while another process holds the file, shows the file-corrupt message and returns true.
        /// Other exceptions propagate to the caller.
        /// </summary>
        private bool IsFileInUse(string fileName)
        {
            FileStream fileStream;
            try
            {
                fileStream = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read);
                fileStream.Close();
                fileStream.Dispose();
            }
            catch (IOException)
            {
                MessageBox.Show(string.Format(MessageResource.FileCorrupt, Path.GetFileName(fileName)), ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Disables the model list and the toolbar while LoadSettings runs and enables them again
        /// afterwards, whatever the result.
        /// </summary>
        private async Task<bool> OpenSettingsFile(string fileName)
        {
            IsModelListEnabled = false;
            ModelInfoViewModel.IsRefreshButtonEnabled = false;
            ModelInfoViewModel.IsResetButtonEnabled = false;
            ModelInfoViewModel.IsOpenButtonEnabled = false;
            ModelInfoViewModel.IsSaveButtonEnabled = false;
            bool isSettingsOpened = await LoadSettings(fileName);

            IsModelListEnabled = true;
            ModelInfoViewModel.IsRefreshButtonEnabled = true;
            ModelInfoViewModel.IsResetButtonEnabled = true;
            ModelInfoViewModel.IsOpenButtonEnabled = true;
            ModelInfoViewModel.IsSaveButtonEnabled = true;

            return isSettingsOpened;
        }

        /// <summary>
        /// Function for opening setting file.
        /// </summary>
        /// <param name="fileName">File to open</param>
        /// <returns></returns>
        private async Task<bool> LoadSettings(string fileName)
        {
            int fileMappingId;
            SettingsAdapter settingsAdapter = new SettingsAdapter();
            settingsAdapter.FileName = fileName;
            Settings settings = settingsAdapter.Setup;

            if (settings == null)
                return false;
            // The model mapping id stored in the file must parse as an integer; otherwise the file
            // is rejected.
            if (!int.TryParse(settingsAdapter.ReadMappingIdFromFile(), out fileMappingId))
                return false;
            // A file from another model needs the user's consent. The file's model is looked up
            // with FirstOrDefault since it may be unknown, while the current model must exist for
            // First.
            if (ModelMappingID != fileMappingId)
            {
                var fileModelInfo = ModelList.FirstOrDefault(x => x.MappingID == fileMappingId);
                var currentModelInfo = ModelList.First(x => x.MappingID == ModelMappingID);
                if (MessageBox.Show(string.Format("Trying to load model {0} parameters into {1} model parameters", fileModelInfo?.UnitModelNumber, currentModelInfo.UnitModelNumber), ShellWindow.Title, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    return false;
            }
            // Set before loading so that UpdateModelInfoDetails, if it runs meanwhile, does not
            // replace the file data with defaults.
            mIsOpeningSettingsFile = true;
            // Metadata comes from the file's own model, so LoadEntireSettingFile fills values into
            // the parameter set that matches the file.
            var configData = await _confiurationService.GetConfigurationParameters(fileMappingId);
            var functionalData = await _confiurationService.GetFunctionalParameters(fileMappingId);
            var allData = configData.Concat(functionalData);

            var settingsFromFile = settings.LoadEntireSettingFile(allData.ToList());

            _configData = settingsFromFile.FindAll(x => x.ParameterType == ParameterType.Config.ToString());
            _functionalData = settingsFromFile.FindAll(x => x.ParameterType == ParameterType.Functional.ToString());
            // The lockout bytes from the file feed the IsLocked pass in GroupParameters.
            _functionalLockData = _functionalData.Where(x => x.Name.Contains("FUNC_PARAM_LOCKOUT")).ToList();
            // Clearing on a model change forces GroupParameters to build new collections instead
            // of copying values into the old model's items.
            if (ModelMappingID != fileMappingId)
            {
                ConfigAlarmSettingsParameterList?.Clear();
                ConfigInstallationSettingsParameterList.Clear();
                ConfigSetPointSettingsParameterList?.Clear();
                ConfigOtherSettingsParameterList?.Clear();
                FunctionalViewPreferenceSettingsParameterList?.Clear();
                FunctionalStartStopSettingsParameterList?.Clear();
                FunctionalOtherSettingsParameterList?.Clear();
            }

            // SelectedModel follows the file, so the next Init_ConfigurationView compares the
            // controller's model with it and clears the grids if they differ.
            SelectedModel = fileMappingId;
            GroupParameters();
            mIsOpeningSettingsFile = false;
            return true;
        }
    }
}
