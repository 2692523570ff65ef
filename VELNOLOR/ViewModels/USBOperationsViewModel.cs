/*
 * Drives a page that lists the carrier USB sticks found by USBManager, shows the details of the
 * chosen stick according to its type (Program, Config, ADXFilesExtraction or none), and writes a
 * PC program folder or configuration file to it, or archives, copies and reports on the ADX files
 * downloaded onto it. The device list in _connectedUSBList, the chosen stick in
 * selectedUSBDeviceInfo and the updateUSBDeviceInfo flag are shared by every method. Nearly every
 * path ends by assigning SelectedUSB, whose setter runs ShowSelectedUSBDetails to rebuild the
 * displayed state. A device watcher started in OnPageLoaded and stopped in OnPageUnloaded re-lists
 * sticks as they come and go, and tries to keep the previous selection by drive name.
 */
using VELNOLOR.Contracts.Services;
using VELNOLOR.Core;
using VELNOLOR.Core.Models;
using VELNOLOR.Helpers;
using VELNOLOR.Models;
using VELNOLOR.Properties;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Renritia.CANManager;
using Renritia.Common;
using Renritia.Common.USB;

namespace VELNOLOR.ViewModels
{
    public class USBOperationsViewModel : _VELNOLORBaseViewModel
    {
        #region "Variables"

        private string _driveLetter;
        private string _deviceName;
        private string _totalSpace;
        private string _freeSpace;
        private string? _currentProgramVersion;
        private string? _numberOfDownloads;
        /// <summary>
        /// Device infos from the last scan; SelectedUSB holds a DisplayDeviceName and is mapped
        /// back to an entry of this list by that name.
        /// </summary>
        private List<USBDeviceInfo> _connectedUSBList;
        private ObservableCollection<USBFileInfo> _configList;
        private bool _isConfigTypeSelected;
        private bool _isProgramTypeSelected;
        private bool _isExtractionTypeSelected;
        private string _selectedUSB;
        private int _availableUSBCount;
        private System.Collections.ObjectModel.ObservableCollection<string>? _pCFoldersSettingFilesList;
        private System.Collections.ObjectModel.ObservableCollection<string>? _pCFoldersProgramList;
        private INavigationService mNavigationService;
        private USBManager usbManager;
        /// <summary>
        /// Folder chosen through the folder dialog; it is used for a write only while
        /// isFromAddProgram is true.
        /// </summary>
        private string selectedProgramFolderPath;
        private Renritia.Common.VersionNumber currentSelectedversion;
        /// <summary>
        /// Chooses the source folder when writing a program: true after the folder dialog succeeds,
        /// false once a folder is picked from PCFoldersProgramList.
        /// </summary>
        private bool isFromAddProgram = false;
        /// <summary>
        /// The stick whose details are shown and which every write, archive, copy and edit acts on;
        /// null when no stick is listed.
        /// </summary>
        private USBDeviceInfo selectedUSBDeviceInfo;
        /// <summary>
        /// When true, ShowSelectedUSBDetails re-reads the stick from its drive with
        /// CreateDeviceInfo; callers that have just refreshed _connectedUSBList clear it so the
        /// listed entry is used as is, and ShowSelectedUSBDetails sets it back to true when it
        /// finishes.
        /// </summary>
        private bool updateUSBDeviceInfo = true;
        /// <summary>
        /// Captured on the thread that constructs the view model, so collections bound to the view
        /// are changed on that thread even when the code that changes them runs on another one.
        /// </summary>
        private Dispatcher mainDispatcher = Dispatcher.CurrentDispatcher;
        private bool isFromUser = false;
        private string mSelectedUsbType;
        private ObservableCollection<USBFileInfo> mUSBDownloadFilesList;
        private USBFileInfo mSelectedUSBDownloadItem;
        private bool mIsEditButtonVisible;
        private bool mIsWriteToUSBEnabled;
        private bool mIsNoUSBFound;
        private bool mIsNoneUSBType;
        private bool mIsNoConfigFileFound;
        private bool mIsDownloadFileSelected;
        private bool mIsNoADXFilesExist;
        private bool mIsMoreThanOneADXSelected;
        private bool mIsRefreshPCFolderEnabled;
        private bool mSelectAllUSBADXFiles;
        private object mSelectedConfigFile;
        private object mSelectedProgamDirectory;
        private USBFileInfo mSelectedUSBConfigItem;
        private ObservableCollection<string>? mAvailableUsbList;
        private ObservableCollection<string>? mUSBTypesList;

        /// <summary>
        /// Gets or sets WriteToUSBCommand
        /// </summary>
        public ICommand WriteToUSBCommand => new RelayCommand(OnWriteToUSBOperation);

        /// <summary>
        /// Gets or sets DriveLetter
        /// </summary>
        public string DriveLetter
        {
            get => _driveLetter;
            set => Set(ref _driveLetter, value);
        }

        /// <summary>
        /// Gets or sets DeviceName
        /// </summary>
        public string DeviceName
        {
            get => _deviceName;
            set => Set(ref _deviceName, value);
        }

        /// <summary>
        /// Usb type
        /// </summary>
        public string SelectedUsbType
        {
            get => mSelectedUsbType;
            set => Set(ref mSelectedUsbType, value);
        }

        /// <summary>
        /// Gets or sets TotalSpace
        /// </summary>
        public string TotalSpace
        {
            get => _totalSpace;
            set => Set(ref _totalSpace, value);
        }

        /// <summary>
        /// Gets or sets FreeSpace
        /// </summary>
        public string FreeSpace
        {
            get => _freeSpace;
            set => Set(ref _freeSpace, value);
        }

        /// <summary>
        /// Gets or sets CurrentProgramVersion
        /// </summary>
        public string? CurrentProgramVersion
        {
            get => _currentProgramVersion;
            set => Set(ref _currentProgramVersion, value);
        }

        /// <summary>
        /// Gets or sets NumberOfDownloads
        /// </summary>
        public string? NumberOfDownloads
        {
            get => _numberOfDownloads;
            set => Set(ref _numberOfDownloads, value);
        }

        /// <summary>
        /// Gets or sets ConfigDataList
        /// </summary>
        public ObservableCollection<USBFileInfo> ConfigDataList
        {
            get => _configList;
            set => Set(ref _configList, value);
        }

        /// <summary>
        /// Gets or sets USB downloaded adx files
        /// </summary>
        public ObservableCollection<USBFileInfo>? USBDownloadFilesList
        {
            get => mUSBDownloadFilesList;
            set => Set(ref mUSBDownloadFilesList, value);
        }

        /// <summary>
        /// Gets or sets USB downloaded adx file is selected
        /// </summary>
        public USBFileInfo? SelectedUSBDownloadItem
        {
            get => mSelectedUSBDownloadItem;
            set => Set(ref mSelectedUSBDownloadItem, value);
        }

        /// <summary>
        /// USB Edit button visibility
        /// </summary>
        public bool IsEditButtonVisible
        {
            get => mIsEditButtonVisible;
            set => Set(ref mIsEditButtonVisible, value);
        }

        /// <summary>
        /// Gets or sets IsConfigTypeSelected
        /// </summary>
        public bool IsConfigTypeSelected
        {
            get => _isConfigTypeSelected;
            set => Set(ref _isConfigTypeSelected, value);
        }

        /// <summary>
        /// Gets or sets IsProgramTypeSelected
        /// </summary>
        public bool IsProgramTypeSelected
        {
            get => _isProgramTypeSelected;
            set => Set(ref _isProgramTypeSelected, value);
        }

        /// <summary>
        /// Gets or sets IsExtractionTypeSelected
        /// </summary>
        public bool IsExtractionTypeSelected
        {
            get => _isExtractionTypeSelected;
            set => Set(ref _isExtractionTypeSelected, value);
        }

        /// <summary>
        /// A blank value is refused while the previously chosen stick is still connected: the old
        /// name is kept. The details are refreshed on every assignment, even when the name does not
        /// change.
        /// </summary>
        public string SelectedUSB
        {
            get => _selectedUSB;
            set
            {
                // For blank value selection
                if (string.IsNullOrWhiteSpace(value) && (!string.IsNullOrWhiteSpace(_selectedUSB)))
                {                    
                    // With an empty device list there is nothing to fall back to, so the blank
                    // value is stored.
                    if (_connectedUSBList?.Count > 0)
                    {
                        var item = _connectedUSBList.FirstOrDefault(x => x.USBDriveName == selectedUSBDeviceInfo.USBDriveName);
                        if (item != null)
                        {
                            // Example: the stored name is "X", the view sends "", and X's drive is
                            // still in the list, so value becomes "X" again.
                            value = _selectedUSB;
                        }
                        // The field is cleared so that, when Set compares the stored and the new
                        // value, the restored name counts as a change and the view is told to show
                        // it again.
                        _selectedUSB = string.Empty;
                    }
                }
                Set(ref _selectedUSB, value);
                ShowSelectedUSBDetails();
            }
        }

        /// <summary>
        /// Gets or sets AvailableUSBCount
        /// </summary>
        public int AvailableUSBCount
        {
            get => _availableUSBCount;
            set => Set(ref _availableUSBCount, value);
        }

        /// <summary>
        /// Gets or sets IsWriteToUSBEnable
        /// </summary>
        public bool IsWriteToUSBEnabled
        {
            get => mIsWriteToUSBEnabled;
            set => Set(ref mIsWriteToUSBEnabled, value);
        }

        /// <summary>
        /// Gets or sets IsNoUSBFound
        /// </summary>
        public bool IsNoUSBFound
        {
            get => mIsNoUSBFound;
            set => Set(ref mIsNoUSBFound, value);
        }

        /// <summary>
        /// Gets or sets IsNoneUSBType
        /// </summary>
        public bool IsNoneUSBType
        {
            get => mIsNoneUSBType;
            set => Set(ref mIsNoneUSBType, value);
        }

        /// <summary>
        /// Gets or sets IsNoConfigFileFound
        /// </summary>
        public bool IsNoConfigFileFound
        {
            get => mIsNoConfigFileFound;
            set => Set(ref mIsNoConfigFileFound, value);
        }

        /// <summary>
        /// Gets or sets IsDownloadFileSelected
        /// </summary>
        public bool IsDownloadFileSelected
        {
            get => mIsDownloadFileSelected;
            set => Set(ref mIsDownloadFileSelected, value);
        }

        /// <summary>
        /// Gets or sets IsNoADXFilesExist
        /// </summary>
        public bool IsNoADXFilesExist
        {
            get => mIsNoADXFilesExist;
            set => Set(ref mIsNoADXFilesExist, value);
        }

        /// <summary>
        /// Gets or sets IsMoreThanOneADXSelected
        /// </summary>
        public bool IsMoreThanOneADXSelected
        {
            get => mIsMoreThanOneADXSelected;
            set => Set(ref mIsMoreThanOneADXSelected, value);
        }

        /// <summary>
        /// Gets or sets IsRefreshPCFolderEnabled
        /// </summary>
        public bool IsRefreshPCFolderEnabled
        {
            get => mIsRefreshPCFolderEnabled;
            set => Set(ref mIsRefreshPCFolderEnabled, value);
        }

        /// <summary>
        /// Gets or sets SelectAllUSBADXFiles
        /// </summary>
        public bool SelectAllUSBADXFiles
        {
            get => mSelectAllUSBADXFiles;
            set
            {
                // The value is stored first because UpdateUSBADXFilesSelection reads
                // mSelectAllUSBADXFiles and SelectAllUSBADXFiles.
                Set(ref mSelectAllUSBADXFiles, value);
                UpdateUSBADXFilesSelection();
            }
        }

        /// <summary>
        /// Selected Config file
        /// </summary>
        public object? SelectedConfigFile
        {
            get => mSelectedConfigFile;
            set
            {
                // Only a string is stored; any other value, null included, leaves the previous
                // selection in place and only disables writing.
                if (value is string s)
                {
                    Set(ref mSelectedConfigFile, s);
                    // Writing is enabled whenever SelectedUSB is not null, whatever the stick type
                    // is.
                    if (SelectedUSB != null)
                    {
                        IsWriteToUSBEnabled = true;
                    }
                }
                else
                {
                    IsWriteToUSBEnabled = false;
                }
            }
        }

        /// <summary>
        /// Selected Program directory to write
        /// </summary>
        public object? SelectedProgamDirectory
        {
            get => mSelectedProgamDirectory;
            set
            {
                if (value is string s)
                {
                    Set(ref mSelectedProgamDirectory, s);
                    // Picking a listed folder overrides an earlier folder dialog choice, so
                    // OnWriteToUSBOperation combines this name with CANDriver.ProgramFolderPath.
                    isFromAddProgram = false;
                    if (SelectedUSB != null)
                    {
                        IsWriteToUSBEnabled = true;
                    }
                }
                else
                {
                    IsWriteToUSBEnabled = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets SelectedUSBItem
        /// </summary>
        public USBFileInfo SelectedUSBConfigItem
        {
            get => mSelectedUSBConfigItem;
            set => Set(ref mSelectedUSBConfigItem, value);
        }

        /// <summary>
        /// Available USB list
        /// </summary>
        public ObservableCollection<string> AvailableUsbList
        {
            get => mAvailableUsbList;
            set => Set(ref mAvailableUsbList, value);
        }

        /// <summary>
        /// PC folders setting files
        /// </summary>
        public ObservableCollection<string> PCFoldersSettingFilesList
        {
            get => _pCFoldersSettingFilesList;
            set => Set(ref _pCFoldersSettingFilesList, value);
        }

        /// <summary>
        /// PC folders program list
        /// </summary>
        public ObservableCollection<string> PCFoldersProgramList
        {
            get => _pCFoldersProgramList;
            set => Set(ref _pCFoldersProgramList, value);
        }

        /// <summary>
        /// USB types list
        /// </summary>
        public ObservableCollection<string> USBTypesList
        {
            get => mUSBTypesList;
            set => Set(ref mUSBTypesList, value);
        }

        /// <summary>
        /// Edit button click command
        /// </summary>
        public ICommand EditConfigCommand => new RelayCommand(OnEditConfigFile);

        /// <summary>
        /// USB continue command
        /// </summary>
        public ICommand ContinueCommand => new RelayCommand(OnContinueUSBType);

        /// <summary>
        /// Add program / software command
        /// </summary>
        public ICommand AddProgramSoftwareCommand => new RelayCommand(OnAddProgramSoftware);

        /// <summary>
        /// Archive command
        /// </summary>
        public ICommand ArchiveCommand => new RelayCommand(OnArchiveInvoked);

        /// <summary>
        /// Copy to PC command
        /// </summary>
        public ICommand CopyToPCCommand => new RelayCommand(OnCopyToPCInvoked);

        /// <summary>
        /// Refresh command
        /// </summary>
        public ICommand RefreshCommand => new RelayCommand(OnRefreshInvoked);

        /// <summary>
        /// File checked command
        /// </summary>
        public ICommand USBFileCheckedCommand => new RelayCommand(OnUSBFileCheckedInvoked);

        /// <summary>
        /// Open report command
        /// </summary>
        public ICommand OpenReportCommand => new RelayCommand(OnOpenReportInvoked);
        #endregion

        #region OnPageLoadUnloadEvents

        /// <summary>
        /// The title from the resources goes to the base class; the USBManager is created before
        /// Initialize because the device scan needs it.
        /// </summary>
        public USBOperationsViewModel(INavigationService navigationService) : base(Resources.USBOperation_Title)
        {
            mNavigationService = navigationService;
            usbManager = new USBManager();
            Initialize();
        }

        private void Initialize()
        {
            // The type list offers the three selectable types; None is not among them.
            USBTypesList = new ObservableCollection<string>
            {
                USBManager.WelveViaUSBType.Program.ToString(),
                USBManager.WelveViaUSBType.Config.ToString(),
                USBManager.WelveViaUSBType.ADXFilesExtraction.ToString()
            };
            // The order matters: the device scan runs ShowSelectedUSBDetails while the PC lists
            // are still unset, so its write flag comes out false, and GetPCFolders then recomputes
            // the flag once the lists exist.
            GetConnectedUSBDevicesList();
            GetPCFolders();
        }

        /// <summary>
        /// Get connected USB device
        /// </summary>
        private void GetConnectedUSBDevicesList()
        {
            _connectedUSBList = usbManager.GetConnectedCarrierUSBDevices();
            // The first listed stick is selected. The flag is cleared before that assignment so
            // the details come from the entry just listed rather than from a second read of the
            // drive.
            if (_connectedUSBList.Count > 0)
            {
                AvailableUsbList = new ObservableCollection<string>(_connectedUSBList.Select<USBDeviceInfo, string>(x => x.DisplayDeviceName).ToList());
                AvailableUSBCount = AvailableUsbList.Count();
                updateUSBDeviceInfo = false;
                SelectedUSB = AvailableUsbList[0];
                IsNoUSBFound = false;
            }
            else
            {
                // The device info is cleared before SelectedUSB so that nothing refers to a stick
                // that is gone; with an empty list the setter stores the blank, and
                // ShowSelectedUSBDetails clears the detail fields.
                selectedUSBDeviceInfo = null;
                SelectedUSB = string.Empty;
                AvailableUsbList = new ObservableCollection<string>();
                AvailableUSBCount = 0;
                SelectedUsbType = USBManager.WelveViaUSBType.None.ToString();
                IsNoUSBFound = true;
            }
        }

        /// <summary>
        /// Get PC config files / program folders
        /// </summary>
        private void GetPCFolders()
        {
            // Get setting files
            if (Directory.Exists(Configurations_FilePath))
            {
                // Only the file name is kept. Example: "C:\cfg\a.cfg" splits on backslashes into
                // "C:", "cfg" and "a.cfg", and the last part, "a.cfg", is listed.
                var filesArray = Directory.GetFiles(Configurations_FilePath, "*.cfg");
                var fileNames = new List<string>();
                foreach (var fileName in filesArray)
                {
                    var splittedNames = fileName.Split(@"\");
                    fileNames.Add(splittedNames[splittedNames.Length - 1]);
                }
                // If the folder does not exist, the list keeps its previous value, which is null
                // before the first successful read.
                PCFoldersSettingFilesList = new ObservableCollection<string>(fileNames);
            }

            // Get programs list
            if (Directory.Exists(CANDriver.ProgramFolderPath))
            {
                // Each subfolder of the program folder is listed by its last path segment, in the
                // same way as the configuration files above.
                var directoriesArray = Directory.GetDirectories(CANDriver.ProgramFolderPath);
                var directoryNames = new List<string>();
                foreach (var dirName in directoriesArray)
                {
                    var splittedNames = dirName.Split(@"\");
                    directoryNames.Add(splittedNames[splittedNames.Length - 1]);
                }
                PCFoldersProgramList = new ObservableCollection<string>(directoryNames);
            }
            // Writing needs a non-empty list together with a selection from that list, for the
            // kind that matches the stick type.
            IsWriteToUSBEnabled = (SelectedUsbType == USBManager.WelveViaUSBType.Program.ToString() && PCFoldersProgramList?.Count > 0 && SelectedProgamDirectory != null)
                || (SelectedUsbType == USBManager.WelveViaUSBType.Config.ToString() && PCFoldersSettingFilesList?.Count > 0 && SelectedConfigFile != null);
        }

        /// <summary>
        /// Set selection to ADX files
        /// </summary>
        private void UpdateUSBADXFilesSelection()
        {
            // Every listed file is checked or unchecked to match SelectAllUSBADXFiles; the copy
            // made by ToList only holds the items, which are the same objects.
            USBDownloadFilesList?.ToList().ForEach(x => x.USBFileChecked = mSelectAllUSBADXFiles);
            // With select-all off, or with an empty or null list, no download counts as selected.
            IsDownloadFileSelected = SelectAllUSBADXFiles ? USBDownloadFilesList?.Count > 0 : false;
            // This flag follows the number of listed files, not the select-all value. Example: 3
            // files with select-all off gives IsDownloadFileSelected false but
            // IsMoreThanOneADXSelected true, while 1 file gives false.
            if (USBDownloadFilesList?.Count > 1)
            {
                IsMoreThanOneADXSelected = true;
            }
            else if (USBDownloadFilesList?.Count == 1)
            {
                IsMoreThanOneADXSelected = false;
            }
            else
            {
                IsMoreThanOneADXSelected = false;
            }
        }

        /// <summary>
        /// Show details for selected USB
        /// </summary>
        private void ShowSelectedUSBDetails()
        {
            if (!string.IsNullOrWhiteSpace(SelectedUSB))
            {
                // The display name is mapped back to the listed device; if names repeat, the first
                // match wins.
                selectedUSBDeviceInfo = _connectedUSBList.FirstOrDefault(x => x.DisplayDeviceName == SelectedUSB);
                if (updateUSBDeviceInfo)
                {
                    // A fresh read of the drive replaces the listed entry for display only;
                    // _connectedUSBList itself is not updated here.
                    selectedUSBDeviceInfo = usbManager.CreateDeviceInfo(selectedUSBDeviceInfo.USBDriveName);
                }
                DriveLetter = selectedUSBDeviceInfo.USBDriveName;
                DeviceName = selectedUSBDeviceInfo.DeviceName;
                var usbType = selectedUSBDeviceInfo.WelveViaUSBType;
                TotalSpace = selectedUSBDeviceInfo.TotalSpace;
                FreeSpace = selectedUSBDeviceInfo.FreeSpace;

                isFromUser = false;
                SelectedUsbType = usbType.ToString();
                // Both lists are emptied on the captured dispatcher before the type switch, so a
                // stick of another type shows no stale files or configurations.
                mainDispatcher.Invoke(() =>
                {
                    ConfigDataList?.Clear();
                    USBDownloadFilesList?.Clear();
                });

                switch (selectedUSBDeviceInfo.WelveViaUSBType)
                {
                    case USBManager.WelveViaUSBType.Program:
                        IsNoneUSBType = false;
                        IsRefreshPCFolderEnabled = true;
                        CurrentProgramVersion = selectedUSBDeviceInfo.SoftwareVersion;
                        // The Program and Config cases apply the same write rule as GetPCFolders:
                        // a non-empty PC list for that kind plus a selection from it.
                        IsWriteToUSBEnabled = (PCFoldersProgramList?.Count > 0 && SelectedProgamDirectory != null);
                        break;
                    case USBManager.WelveViaUSBType.Config:
                        IsNoneUSBType = false;
                        IsRefreshPCFolderEnabled = true;
                        // Each configuration file on the stick becomes a row with its name and its
                        // size as formatted by Utilities.GetSize.
                        ConfigDataList = new ObservableCollection<USBFileInfo>(selectedUSBDeviceInfo.USBConfigFiles.Select(x => new USBFileInfo { FileName = x.Name, FileSize = Utilities.GetSize(x.Length) }).ToList());
                        // The Edit button is shown only when there is at least one configuration
                        // to open.
                        IsEditButtonVisible = ConfigDataList.Count > 0;
                        IsNoConfigFileFound = ConfigDataList.Count == 0;
                        IsWriteToUSBEnabled = (PCFoldersSettingFilesList?.Count > 0 && SelectedConfigFile != null);
                        break;
                    case USBManager.WelveViaUSBType.ADXFilesExtraction:
                        IsNoneUSBType = false;
                        IsRefreshPCFolderEnabled = false;
                        // The extraction count and the downloaded files on the stick are shown;
                        // each file becomes a row in the same way as the configuration files.
                        NumberOfDownloads = selectedUSBDeviceInfo.NumberOfExtractions.ToString();
                        USBDownloadFilesList = new ObservableCollection<USBFileInfo>(selectedUSBDeviceInfo.DownloadedFiles.Select(x => new USBFileInfo { FileName = x.Name, FileSize = Utilities.GetSize(x.Length) }).ToList());
                        IsNoADXFilesExist = USBDownloadFilesList.Count == 0;
                        // This recomputes the selection flags for the new rows; if none of them is
                        // checked, it also turns select-all off.
                        OnUSBFileCheckedInvoked();
                        // An empty download list cannot stay in the select-all state, so it is
                        // cleared; the setter then resets the other selection flags.
                        if (SelectAllUSBADXFiles && USBDownloadFilesList != null && USBDownloadFilesList.Count == 0)
                        {
                            SelectAllUSBADXFiles = false;
                        }
                        break;
                    // Renritia sticks are handled the same as sticks with no type.
                    case USBManager.WelveViaUSBType.None:
                    case USBManager.WelveViaUSBType.Renritia:
                        IsNoneUSBType = true;
                        IsRefreshPCFolderEnabled = false;
                        break;
                }
            }
            else
            {
                // A blank selection clears the device details and disables writing; the file lists
                // are left as they are.
                IsNoUSBFound = true;
                DriveLetter = "";
                DeviceName = "";
                TotalSpace = "";
                FreeSpace = "";
                IsWriteToUSBEnabled = false;
            }
            // Restores the default, so the next call re-reads the drive unless a caller clears the
            // flag again beforehand.
            updateUSBDeviceInfo = true;
            isFromUser = true;
        }

        /// <summary>
        /// Writes the selected files to USB device
        /// </summary>
        private void OnWriteToUSBOperation()
        {
            // Whatever the chosen type, the stick's existing program folder and configuration data
            // are archived first, and so are its downloads if there are any.
            usbManager.ArchiveProgramFolder(selectedUSBDeviceInfo, true);
            usbManager.ArchiveUSBConfigData(selectedUSBDeviceInfo, true);
            if (selectedUSBDeviceInfo.DownloadedFiles != null && selectedUSBDeviceInfo.DownloadedFiles.Count > 0)
            {
                //existing file folder archive
                var extractedFiles = USBDownloadFilesList.Select(x => x.FileName).ToList();
                usbManager.ArchiveExtractionData(selectedUSBDeviceInfo, extractedFiles, true);
            }

            // The write follows SelectedUsbType; for ADXFilesExtraction or None only the archive
            // steps above take effect.
            if (SelectedUsbType == USBManager.WelveViaUSBType.Config.ToString())
            {
                // The configuration file name shown in the list is combined with the
                // configurations folder to give the full source path.
                var selectedConfig = Path.Combine(Configurations_FilePath, SelectedConfigFile.ToString());
                usbManager.WriteConfigFileToDevice(selectedUSBDeviceInfo, selectedConfig);
            }
            else if (SelectedUsbType == USBManager.WelveViaUSBType.Program.ToString())
            {
                if (isFromAddProgram)
                {
                    usbManager.WriteProgramFolderToDevice(selectedUSBDeviceInfo, selectedProgramFolderPath);
                }
                else
                {
                    // This local shadows the field of the same name, so a folder chosen earlier
                    // through the dialog stays stored.
                    var selectedProgramFolderPath = Path.Combine(CANDriver.ProgramFolderPath, SelectedProgamDirectory.ToString());
                    usbManager.WriteProgramFolderToDevice(selectedUSBDeviceInfo, selectedProgramFolderPath);
                }                
            }            
            // The stick's contents have changed on disk, so its details are reloaded from the
            // drive.
            RefreshDataAfterWrite();
        }

        /// <summary>
        /// Reset USB data after write
        /// </summary>
        private void RefreshDataAfterWrite()
        {
            if (selectedUSBDeviceInfo != null)
            {
                // The stick is read again and its type detected again, then the result replaces
                // the entry with the same drive name in _connectedUSBList.
                var usbDeviceInfo = usbManager.CreateDeviceInfo(selectedUSBDeviceInfo.USBDriveName);
                usbDeviceInfo.WelveViaUSBType = usbManager.GetWelveViaUSBType(usbDeviceInfo.USBDriveName);
                for (int i = 0; i < _connectedUSBList.Count; i++)
                {
                    if (_connectedUSBList[i].USBDriveName == usbDeviceInfo.USBDriveName)
                    {
                        _connectedUSBList[i] = usbDeviceInfo;
                        break;
                    }
                }
                // The flag is cleared so that ShowSelectedUSBDetails shows the entry just replaced
                // instead of reading the drive a second time. The details reload even when the
                // display name is unchanged, because the setter always calls
                // ShowSelectedUSBDetails.
                updateUSBDeviceInfo = false;
                SelectedUSB = usbDeviceInfo.DisplayDeviceName;
            }
        }

        /// <summary>
        /// USB Edit button click
        /// </summary>
        private void OnEditConfigFile()
        {
            // Editing applies only to a Config stick with at least one configuration listed.
            if (SelectedUsbType != USBManager.WelveViaUSBType.Config.ToString())
            {
                return;
            }
            if (ConfigDataList.Count <= 0)
            {
                return;
            }
            if (SelectedUSBConfigItem == null)
            {
                // Without a highlighted row, the first configuration is opened.
                SelectedUSBConfigItem = ConfigDataList[0];
            }
            // The row is matched by name to the stick's file; if no file matches, Find yields null
            // and that null is what gets passed on.
            var fileInfo = selectedUSBDeviceInfo.USBConfigFiles.Find(x => x.Name == SelectedUSBConfigItem.FileName);
            // The configuration page receives the file object from the stick, so edits are made to
            // the file on the USB device.
            mNavigationService.NavigateTo(typeof(ConfigurationsViewModel).FullName!, fileInfo, false);
        }

        /// <summary>
        /// USB continue operation
        /// </summary>
        private void OnContinueUSBType()
        {
            // The three type flags are checked in order, and the first one that is true wins.
            // Config and Program only change SelectedUsbType; nothing is written to the stick.
            if (IsConfigTypeSelected)
            {
                SelectedUsbType = USBManager.WelveViaUSBType.Config.ToString();
            }
            else if (IsProgramTypeSelected)
            {
                SelectedUsbType = USBManager.WelveViaUSBType.Program.ToString();
            }
            else if (IsExtractionTypeSelected)
            {
                SelectedUsbType = USBManager.WelveViaUSBType.ADXFilesExtraction.ToString();
                // A download folder is created on the stick, then the details are re-read from the
                // drive so the new folder and its files appear.
                usbManager.CreateDownloadUSBFolder(selectedUSBDeviceInfo);
                updateUSBDeviceInfo = true;
                ShowSelectedUSBDetails();
            }
        }

        /// <summary>
        /// Add program / software command
        /// </summary>
        private void OnAddProgramSoftware()
        {
            // A folder picker from the Windows API Code Pack; only an OK result changes anything.
            var openFile = new CommonOpenFileDialog()
            {
                Title = "Select Folder",
                IsFolderPicker = true,
            };
            if (openFile.ShowDialog() == CommonFileDialogResult.Ok)
            {
                selectedProgramFolderPath = openFile.FileName;
                isFromAddProgram = true;
                // Picking a folder enables writing whenever SelectedUSB is not null, whatever the
                // stick type is.
                IsWriteToUSBEnabled = SelectedUSB != null;
            }
        }

        /// <summary>
        /// On archive data invoked
        /// </summary>
        private void OnArchiveInvoked()
        {
            // Only the checked downloads are archived. The refresh that follows re-reads the
            // drive, because updateUSBDeviceInfo is true at that point.
            var selectedList = USBDownloadFilesList.Where(x => x.USBFileChecked).Select(f => f.FileName).ToList();
            usbManager.ArchiveExtractionData(selectedUSBDeviceInfo, selectedList, false);
            ShowSelectedUSBDetails();
        }

        /// <summary>
        /// On USB type changed
        /// </summary>
        public void OnUSBTypeChange()
        {
            // Nothing is done when no stick is selected.
            if (string.IsNullOrWhiteSpace(SelectedUSB))
            {
                return;
            }

            // If parsing fails, usbType holds the enum's default value and is applied anyway.
            Enum.TryParse<USBManager.WelveViaUSBType>(SelectedUsbType, out USBManager.WelveViaUSBType usbType);
            // The new type is set on both objects because ShowSelectedUSBDetails, with
            // updateUSBDeviceInfo cleared, takes the device info from _connectedUSBList rather
            // than from selectedUSBDeviceInfo. That list entry is matched by DeviceName.
            selectedUSBDeviceInfo.WelveViaUSBType = usbType;
            _connectedUSBList.First(x => x.DeviceName == selectedUSBDeviceInfo.DeviceName).WelveViaUSBType = usbType;
            // Turning a stick into an extraction stick first archives its program folder and
            // configuration data, then creates the download folder.
            if (usbType == USBManager.WelveViaUSBType.ADXFilesExtraction)
            {
                usbManager.ArchiveProgramFolder(selectedUSBDeviceInfo, true);
                usbManager.ArchiveUSBConfigData(selectedUSBDeviceInfo, true);
                usbManager.CreateDownloadUSBFolder(selectedUSBDeviceInfo);
            }
            isFromUser = false;
            // The cached entry carrying the new type is shown instead of a fresh read of the
            // drive.
            updateUSBDeviceInfo = false;
            ShowSelectedUSBDetails();
        }

        /// <summary>
        /// On refresh click
        /// </summary>
        private void OnRefreshInvoked()
        {
            // The stick is scanned again before the PC folders are read, for the same ordering
            // reason as in Initialize; select-all is then cleared, which unchecks every listed
            // download.
            GetConnectedUSBDevicesList();
            GetPCFolders();
            SelectAllUSBADXFiles = false;
        }

        /// <summary>
        /// On copy to PC click
        /// </summary>
        private void OnCopyToPCInvoked()
        {
            // Only the checked downloads are copied; the message reports the single result that
            // USBManager returns for the whole copy.
            var selectedUSBADX = USBDownloadFilesList.Where(x => x.USBFileChecked).Select(f => f.FileName).ToList();
            var result = usbManager.CopyUSBDownloadFilesToPC(selectedUSBDeviceInfo, selectedUSBADX, CANDriver.DownloadedFolderPath);
            MessageBox.Show(result? "Copied to PC folder \"" + CANDriver.DownloadedFolderPath + "\" successfully." : "Coying to PC folder failed. Try Again.",  ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// On Page Loaded event listener creation
        /// </summary>
        public void OnPageLoaded()
        {
            // Each page load creates a new watcher and subscribes to it; OnPageUnloaded stops
            // watching through a static call rather than through this instance.
            var usbDeviceEvent = new USBMassStorageDeviceChangeEvent();
            usbDeviceEvent.OnUSBDeviceChangeEvent += OnUSBDeviceChangeEvent;
            usbDeviceEvent.StartUSBDeviceWatcher();
        }

        /// <summary>
        /// On Page Unloaded event listener stop
        /// </summary>
        public void OnPageUnloaded()
        {
            USBMassStorageDeviceChangeEvent.StopManagementWatcher();
        }

        /// <summary>
        /// On USB device change event
        /// </summary>
        private void OnUSBDeviceChangeEvent(object sender, USBMassStorageDeviceArgs e)
        {
            try
            {
                var selectedDriveName = string.Empty;
                // The drive letter is remembered so the same stick can be selected again after the
                // device list is rebuilt.
                if(selectedUSBDeviceInfo != null)
                {
                    selectedDriveName = selectedUSBDeviceInfo.USBDriveName;
                }

                _connectedUSBList = usbManager.GetConnectedCarrierUSBDevices();                
                // The field is cleared first so the setter's keep-old-value branch, which needs a
                // non-blank old value, does not run, and the blank is really stored.
                _selectedUSB = string.Empty;
                SelectedUSB = string.Empty;
                if (AvailableUsbList == null)
                {
                    AvailableUsbList = new ObservableCollection<string>();
                }
                // The bound list is cleared and refilled on the captured dispatcher.
                mainDispatcher.Invoke(() =>
                {
                    AvailableUsbList?.Clear();
                    foreach (var item in _connectedUSBList)
                    {
                        AvailableUsbList.Add(item.DisplayDeviceName);
                    }
                });
                AvailableUSBCount = AvailableUsbList.Count();
                // The freshly scanned entries are shown as is, without a second read of the drive.
                updateUSBDeviceInfo = false;
                if (AvailableUsbList.Count > 0)
                {
                    // The previous stick is chosen again by drive letter if it is still present;
                    // otherwise, or if no stick was selected, the first listed one is chosen.
                    if (!string.IsNullOrWhiteSpace(selectedDriveName))
                    {
                        var previouslySelectedUSB = _connectedUSBList.FirstOrDefault(x => x.USBDriveName == selectedDriveName);
                        if (previouslySelectedUSB != null)
                        {
                            selectedUSBDeviceInfo = previouslySelectedUSB;
                            SelectedUSB = previouslySelectedUSB.DisplayDeviceName;
                        }
                        else
                        {
                            selectedUSBDeviceInfo = _connectedUSBList[0];
                            SelectedUSB = AvailableUsbList[0];
                        }
                    }
                    else
                    {
                        selectedUSBDeviceInfo = _connectedUSBList[0];
                        SelectedUSB = AvailableUsbList[0];
                    }
                    IsNoUSBFound = false;
                }
                else
                {
                    // Disks were reported but none of them is a carrier stick, so the user is told
                    // to insert a valid one.
                    if (e.DiskName?.Count > 0)
                    {
                        mainDispatcher.Invoke(() =>
                        {
                            return MessageBox.Show("Invalid Carrier USB found. Please insert a valid Carrier USB", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                        });
                    }
                    // Null counts as blank here, and the field is already empty, so the setter
                    // stores it and ShowSelectedUSBDetails clears the details.
                    SelectedUSB = null;
                    isFromUser = false;
                    SelectedUsbType = USBManager.WelveViaUSBType.None.ToString();
                    IsNoUSBFound = true;
                }
            }
            catch (Exception)
            {
            }            
        }

        /// <summary>
        /// USB Container file checked event
        /// </summary>
        private void OnUSBFileCheckedInvoked()
        {
            // The query is deferred, so each Count() below walks the list again.
            var checkedFiles = USBDownloadFilesList?.Where(x => x.USBFileChecked);
            if (checkedFiles != null && checkedFiles.Count() > 0)
            {
                IsDownloadFileSelected = true;
                // Example: 3 rows with 2 checked gives IsDownloadFileSelected true and
                // IsMoreThanOneADXSelected true; with 1 checked the second flag is false.
                if (checkedFiles.Count() > 1)
                {
                    IsMoreThanOneADXSelected = true;
                }
                else
                {
                    IsMoreThanOneADXSelected = false;
                }
            }
            else
            {
                // With nothing checked, select-all is turned off; its setter unchecks every row
                // and recomputes IsMoreThanOneADXSelected from the number of rows.
                SelectAllUSBADXFiles = false;
                IsDownloadFileSelected = false;
            }
        }

        /// <summary>
        /// Show report invoked
        /// </summary>
        private void OnOpenReportInvoked()
        {
            // The checked file, else the highlighted row, opens on the reports page as after a download.
            var item = USBDownloadFilesList?.FirstOrDefault(x => x.USBFileChecked) ?? SelectedUSBDownloadItem;
            // The row is matched by name to a downloaded file on the current stick; without a
            // match, nothing opens.
            var file = item == null ? null : selectedUSBDeviceInfo?.DownloadedFiles?.Find(x => x.Name == item.FileName);
            if (file != null)
            {
                // The reports page receives the full path of the downloaded file on the stick.
                mNavigationService.NavigateTo(typeof(ReportsViewModel).FullName, file.FullName, false);
            }
        }
        #endregion
    }
}
