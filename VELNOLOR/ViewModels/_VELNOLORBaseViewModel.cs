/*
 * Base class for the application's page view models. It holds the controller connection state, the
 * selected model and the hamburger menu, and gives derived pages helpers for talking to the
 * controller. IsControllerOnline, CANChannel, ShellWindow and the menu collection are static, so
 * every page sees the same values. Construction sets the version and window title, builds a
 * ModelInfoViewModel, then calls the virtual Init_ButtonActions. VerifyCANChannel and
 * Init_ControllerInfo write the shared online flag, and UpdateHamburgerMenuItems later copies it
 * into the menu item tags.
 */
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;
using VELNOLOR.Core.Services;
using VELNOLOR.Helpers;
using VELNOLOR.Properties;
using VELNOLOR.Views;
using MahApps.Metro.Controls;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using Renritia.Common;
using static Renritia.Common.Enumerations;

namespace VELNOLOR.ViewModels
{
    public class _VELNOLORBaseViewModel : Observable
    {
        #region Private Variables

        private string _AppVersion;

        private bool _isBusy;
        /// <summary>
        /// Shared by every page view model. VerifyCANChannel and Init_ControllerInfo write it, and
        /// UpdateHamburgerMenuItems copies it into the menu tags.
        /// </summary>
        public static bool IsControllerOnline;
        /// <summary>
        /// This is static, so a channel switch made by one page applies to all of them.
        /// ControllerServiceInstance reads it on each access, so the very next call goes out on the
        /// switched channel.
        /// </summary>
        private static string CANChannel="KVASER";
        private bool mIsModelListEnabled = true;
        
        #endregion


        #region Protected Variables

        protected string CurrentFileName { get; set; }

        protected bool IsDemoMode { get { return Renritia.Common.Utilities.glblnAppInDemoMode; } }

        /// <summary>
        /// Passed to ReadSetPoint and ReadCabAmbient in GetControllerStatusInfo.
        /// </summary>
        protected bool IsTempInCelsius { get { return Members.TemperatureUnit == Temperature.Celsius; } }

        #endregion

        #region Public Properties

        public bool IsModelListEnabled
        {
            get
            {
                return mIsModelListEnabled;
            }
            set
            {
                Set(ref mIsModelListEnabled, value);
            }
        }
        public string AppVersion
        {
            get
            {
                return _AppVersion;
            }

            set
            {
                Set(ref _AppVersion, value);
            }
        }

        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }

            set
            {
                Set(ref _isBusy, value);
            }
        }

        public ObservableCollection<ModelInfo> ModelList { get; private set; } = new ObservableCollection<ModelInfo>();

        public string DateFormatSelected
        {
            get
            {
                // Only mmddyyyy gets the month-first pattern; every other DateUnit value gets
                // dd/MM/yyyy.
                if (Members.DateUnit != Date.mmddyyyy)
                {
                    return "dd/MM/yyyy";
                }
                else
                {
                    return "MM/dd/yyyy";
                }
            }
        }

        /// <summary>
        /// Starts at the default-selection constant, which GetDefaultModelInfo treats as no model
        /// chosen and skips.
        /// </summary>
        protected int ModelMappingID { get; set; } = DefaultVELNOLORConstants.DefaultSelectModelID;

        #endregion

        #region Default Constructors
        public _VELNOLORBaseViewModel(string pageTitle)
        {
            // The version is set before UpdateAppTitle because the non-demo title embeds
            // AppVersion. The same string is also stored in the shared Utilities field.
            AppVersion = Renritia.Common.Utilities.WelveViaVersion = "01.07.00.1000 ";
		    UpdateAppTitle();
            // The new ModelInfoViewModel copies the shared online flag as it stands at
            // construction. In this class, only Init_ControllerInfo changes it afterwards.
            ModelInfoViewModel = new ModelInfoViewModel(pageTitle);
            ModelInfoViewModel.IsControllerConnetced = IsControllerOnline;
            // Init_ButtonActions is virtual, so an override runs here before the derived
            // constructor body, while the derived class's own fields still hold only their
            // initializer values.
            Init_ButtonActions();
        }
        #endregion

        protected  void VerifyCANChannel()
        {
            // In demo mode no hardware is queried, and the controller is simply reported online.
            if(!IsDemoMode)
            {
                IsControllerOnline = ControllerServiceInstance.IsConnectedToController();
                // There is one fallback attempt: the channel flips between PCAN_USB and KVASER and
                // the connection is checked again. A second failure leaves the flag false, and the
                // flipped channel stays in place for the next call.
                if (!IsControllerOnline)
                {
                    if (CANChannel == "PCAN_USB")
                    {
                        CANChannel = "KVASER";
                    }
                    else if (CANChannel == "KVASER")
                    {
                        CANChannel = "PCAN_USB";
                    }
                    IsControllerOnline = ControllerServiceInstance.IsConnectedToController();
                }
            }
            else
            { IsControllerOnline = true; }
        }
        private void UpdateAppTitle()
        {
            // ShellWindow is static and can still be null when a view model is built; in that case
            // the title is left as it is.
            if (ShellWindow != null)
            {
                // The Contains check stops the demo suffix from being appended twice. Because this
                // branch replaces the whole title, no version appears in demo mode.
                if (IsDemoMode && !ShellWindow.Title.Contains("(Demo Mode)"))
                {
                    ShellWindow.Title = string.Format("{0} (Demo Mode)", Resources.AppDisplayName);
                }
                else if (!IsDemoMode)
                {
                    ShellWindow.Title = Resources.AppDisplayName + " (v" + AppVersion + ")";
                }
            }
        }

        internal ControllerService ControllerServiceInstance
        {
            get
            {
                // The service is looked up by the current channel name on every access instead of
                // being stored, so it follows VerifyCANChannel's switches.
                return ControllerService.GetInstance(CANChannel);
            }
        }

        public virtual void Init_ButtonActions()
        {
            // Empty hook for derived pages to wire up their commands.
            return;
        }

        #region Public Static Properties
        #region FolderAndFileLocations
        /// <summary>
        /// All folders share one root, Members.AppDataFolder. For example, this returns
        /// C:\Northwind\AppData\VELNOLOR\Preferences by default.
        /// </summary>
        public string Monitor_FilePath
        {
            get { return System.IO.Path.Combine(Members.AppDataFolder, "Preferences"); }
        }
        public string Configurations_FilePath
        {
            get { return System.IO.Path.Combine(Members.AppDataFolder, "Settings"); }
        }
        public string VELNOLOR_Temp_FilePath
        {
            get { return System.IO.Path.Combine(Members.AppDataFolder, "Temp"); }
        }

        public string EXPORT_FILE_PATH
        {
            get { return System.IO.Path.Combine(Members.AppDataFolder, "Export"); }
        }

        public string RECORD_FOLDER_PATH
        {
            get { return System.IO.Path.Combine(Members.AppDataFolder, "Record"); }
        }

        #endregion
        /// <summary>
        /// Assigned from outside this class; UpdateAppTitle reads it to change the window title.
        /// </summary>
        public static MetroWindow ShellWindow { get; set; }
        #endregion

        
        #region MainWindow Menu Items        
        private ModelInfoViewModel _modelInfoViewModel;
        /// <summary>
        /// This collection is static, so every page view model shares one menu. Tags start as the
        /// string "-1", the string "1" or unset. UpdateHamburgerMenuItems overwrites some of them
        /// with a bool later.
        /// </summary>
        private static ObservableCollection<HamburgerMenuItem> _menuItems = new ObservableCollection<HamburgerMenuItem>()
        {
                 new HamburgerMenuGlyphItem() {Label = Resources.ShellMainPage,Glyph= "/Resources/home.png", TargetPageType = typeof(MainViewModel), Tag = "-1"},
                 new HamburgerMenuGlyphItem() {Label = Resources.ShellVELNOLORControllerStatusPage,Glyph= "/Resources/status_velnolor.png", TargetPageType = typeof(VELNOLORControllerStatusViewModel), Tag = "1"},
                 new HamburgerMenuGlyphItem() {Label = Resources.ShellMonitorPage,Glyph= "/Resources/system_values.png", TargetPageType = typeof(MonitorViewModel), Tag = "1"},
                 new HamburgerMenuGlyphItem() {Label = Resources.ShellVELNOLORControllerSetupPage,Glyph= "/Resources/system_setup.png", TargetPageType = typeof(VELNOLORControllerSetupViewModel)},
                 new HamburgerMenuGlyphItem() {Label = Resources.ShellConfigurationsPage,Glyph= "/Resources/system_configuration.png", TargetPageType = typeof(ConfigurationsViewModel)},
                 new HamburgerMenuGlyphItem() {IsEnabled = true, Label = "Data Download",Glyph= "/Resources/data_download_velnolor.png", TargetPageType = typeof(DataDownloadViewModel),Tag = "-1"},
                 new HamburgerMenuGlyphItem() {IsEnabled = true, Label = "Reports",Glyph= "/Resources/reports.png", TargetPageType = typeof(ReportsViewModel)},
                 new HamburgerMenuGlyphItem() {IsEnabled = true, Label = "USB Operations",Glyph= "/Resources/usb.png", TargetPageType = typeof(USBOperationsViewModel),Tag="-1"},
                 new HamburgerMenuGlyphItem() {Label = Resources.ShellAboutUsPage,Glyph= "/Resources/about.png", TargetPageType = typeof(AboutUsViewModel)}
        };

        public ModelInfoViewModel ModelInfoViewModel
        {
            get
            {
                return _modelInfoViewModel;
            }
            set
            {
                Set(ref _modelInfoViewModel, value);
            }
        }

        public ObservableCollection<HamburgerMenuItem> MenuItems 
        { 
            get
            {
                return _menuItems;
            }
            set
            {
                // Set assigns the static field, so replacing the collection here replaces it for
                // every instance.
                Set(ref _menuItems, value);
            }
        }

        public static void SaveGraphColor()
        {
        }
        private int _selectedModel;

        public int SelectedModel
        {
            get
            {
                return _selectedModel;
            }
            set
            {
                Set(ref _selectedModel, value);
                // Negative values are stored for binding but leave ModelMappingID alone. For
                // example, setting 3 makes ModelMappingID 3 and calls UpdateModelInfoDetails with
                // its default false argument, while setting -1 only changes SelectedModel.
                if (value >= 0)
                {
                    ModelMappingID = value;
                    UpdateModelInfoDetails();
                }
            }
        }

        public virtual void UpdateModelInfoDetails(bool isShowCurrentFile = false)
        {
            // Empty hook for derived pages, called whenever SelectedModel receives a non-negative
            // value.
            return;
        }

        public void ShowOpenedFileInfo(bool showFileInfo, string fileName)
        {
            ModelInfoViewModel.IsCurrentFileVisible = showFileInfo;
            // When hiding, CurrentFile keeps its previous value; only the visibility changes.
            if (showFileInfo)
                ModelInfoViewModel.CurrentFile = fileName;
        }

        protected async void SetModels(IModelService modelService)
        {
            // The list is loaded only once, and a non-empty ModelList is kept as it is. The method
            // is async void, so callers cannot await it, and the list fills once the service call
            // completes.
            if (ModelList.Count == 0)
            {
                // Read the model details
                var lstModelInfo = await modelService.GetModelList();
                foreach (var item in lstModelInfo)
                {
                    ModelList.Add(item);
                }
            }
        }

        protected async void GetDefaultModelInfo(IModelService modelService)
        {
            // Nothing is fetched while no model has been selected.
            if (ModelMappingID == DefaultVELNOLORConstants.DefaultSelectModelID)
                return;

            var modelinfo = await modelService.GetModelDetails(ModelMappingID);
            // A null result leaves the displayed info and CurrentFileName unchanged.
            if (modelinfo != null)
            {
                ModelInfoViewModel.UnitModelNumber = modelinfo.UnitModelNumber;
                // Both serial numbers are set to the offline placeholder, while the model number
                // comes from the service record.
                ModelInfoViewModel.UnitSerialNumber = ModelInfoViewModel.TractorSerialNumber = DefaultVELNOLORConstants.DefaultOfflineStringValue;
                CurrentFileName = modelinfo.CurrentFile;
            }
        }

        protected ModelInfo Init_ControllerInfo(bool isSetupView = false)
        {
            ModelInfo modelinfo = null;
            // Demo mode uses fixed sample details instead of querying the controller, so it always
            // takes the success branch below.
            if (IsDemoMode)
                modelinfo = GetDemoModeDetails();
            else
                modelinfo = ControllerServiceInstance.GetModelInfoFromController(isSetupView);

            // A non-null result marks the controller online, both on ModelInfoViewModel and in the
            // shared flag, and copies the identity fields for display.
            if (modelinfo != null)
            {
                ModelMappingID = modelinfo.MappingID;
                ModelInfoViewModel.IsControllerConnetced = true;
                IsControllerOnline = true;
                ModelInfoViewModel.UnitModelNumber = modelinfo.UnitModelNumber;
                ModelInfoViewModel.UnitSerialNumber = modelinfo.UnitSerialNumber;
                ModelInfoViewModel.TractorSerialNumber = modelinfo.TractorSerialNumber;
                ModelInfoViewModel.Version = modelinfo.SoftwareVersion;
                ModelInfoViewModel.IsNewCCUBoard = modelinfo.ISNEWCCUBOARD;
                
            }
            else
            {
                // On failure ModelMappingID becomes 0, the same value the demo details use, so the
                // mapping ID alone does not tell demo mode from offline.
                ModelMappingID = 0;
                ModelInfoViewModel.IsControllerConnetced = false;
                IsControllerOnline = false;
                ModelInfoViewModel.DefaultOfflineSettings();
            }
            // The result is returned as is, so callers must handle null when the controller did
            // not answer.
            return modelinfo;
        }

        protected async Task UpdateHamburgerMenuItems()
        {
            // Moved the status refresh code to UI thread.
            await Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() => {
                foreach (var item in MenuItems)
                {
                    // Matches on the full type name of each TargetPageType. The status, monitor,
                    // setup, configurations and data download entries get a bool tag equal to the
                    // shared online flag; home, reports, USB and about keep their initial tags.
                    switch (item.TargetPageType.ToString())
                    {
                        case "VELNOLOR.ViewModels.VELNOLORControllerStatusViewModel":
                            item.Tag = IsControllerOnline;
                            break;
                        case "VELNOLOR.ViewModels.MonitorViewModel":
                            item.Tag = IsControllerOnline;
                            break;
                        case "VELNOLOR.ViewModels.VELNOLORControllerSetupViewModel":
                            item.Tag = IsControllerOnline;
                            break;
                        case "VELNOLOR.ViewModels.ConfigurationsViewModel":
                            item.Tag = IsControllerOnline;
                            break;
                        case "VELNOLOR.ViewModels.DataDownloadViewModel":
                            item.Tag = IsControllerOnline;
                            break;
                        default:
                            break;
                    }
                }
            }));
        }

        /// <summary>
        /// Function to retrieve the setpoint, cabin amibent and FanSpeed/Mode details from Controller.
        /// </summary>
        /// <param name="setPoint"></param>
        /// <param name="cabinAmbient"></param>
        /// <param name="fanSpeed"></param>
        /// <param name="controlMode"></param>
        protected void GetControllerStatusInfo(out double setPoint, out double cabinAmbient, out string fanSpeed, out string controlMode)
        {
            // Both temperature reads pass IsTempInCelsius, so the values follow the user's unit
            // setting.
            setPoint = ControllerServiceInstance.ReadSetPoint(IsTempInCelsius);

            cabinAmbient = ControllerServiceInstance.ReadCabAmbient(IsTempInCelsius);
            // Convert.ToInt32 rounds to the nearest whole number, with ties going to the even
            // value. So 21.6 becomes 22 and 22.5 also becomes 22, and the double then holds that
            // whole value.
            cabinAmbient = Convert.ToInt32(cabinAmbient);

            Tuple<string, string,string> fanSpeedcontrolMode = ControllerServiceInstance.ReadRunStopSwitchOrderedFan();
            fanSpeed = fanSpeedcontrolMode.Item1;
            controlMode = fanSpeedcontrolMode.Item3;
        }

        private ModelInfo GetDemoModeDetails()
        {
            // Fixed sample values for demo mode. MappingID 0 matches the offline mapping ID, and
            // ControllerDateTime is taken fresh on each call.
            var modelInfo = new ModelInfo()
            {
                MappingID = 0,
                UnitModelNumber = "A-INT",
                UnitSerialNumber = "USN123456789",
                TractorSerialNumber = "TSN98765432",
                SoftwareVersion = "Demo Version",
                VELNOLORModuleSerialNumber = "VELNOLOR98765432101",
                CCUModuleSerialNumber = "CCU12345678901",
                CCUMainSWVersion = "60.00.01",
                CCUIOSWVersion = "60.00.01",
                APUIOSWVersion = "60.00.01",
                ControllerDateTime = DateTime.Now
            };
            return modelInfo;
        }
        #endregion
    }
}
