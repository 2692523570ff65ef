/*
 * Lets the user change the app-wide temperature, pressure and date units and switch between demo
 * and normal mode. The constructor copies the current global values from Members and Utilities
 * into the Selected* properties, which the view binds against the enum lists. Save writes those
 * values back to the same globals, persists the ini file and then confirms. Cancel closes the
 * child window without writing anything back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VELNOLOR.Contracts.Services;
using VELNOLOR.Helpers;
using Renritia.Common;
using static Renritia.Common.Enumerations;

namespace VELNOLOR.ViewModels
{
    public class SettingsViewModel : _VELNOLORBaseViewModel
    {
        private readonly VELNOLOR.Models.AppConfig _appConfig;
        private readonly IThemeSelectorService _themeSelectorService;
        private readonly ISystemService _systemService;
        private readonly IApplicationInfoService _applicationInfoService;
        private Temperature _selectedTemperature;
        private Pressure _selectedPressure;
        private Date _selectedDate;
        private ApplicationMode _selectedApplicationMode;
        private Region _selectedRegion;
        private ICommand _saveCommand;
        private ICommand _cancelCommand;

        /// <summary>
        /// Each list is built once per view model and exposed read-only by the properties below for
        /// the view's item sources.
        /// </summary>
        private readonly EnumListItemCollection<Temperature> _temperatureList = new EnumListItemCollection<Temperature>();
        private readonly EnumListItemCollection<Pressure> _pressureList = new EnumListItemCollection<Pressure>();
        private readonly EnumListItemCollection<Date> _dateList = new EnumListItemCollection<Date>();
        private readonly EnumListItemCollection<ApplicationMode> _appModeList = new EnumListItemCollection<ApplicationMode>();
        private readonly EnumListItemCollection<Region> _regionList = new EnumListItemCollection<Region>();
                

        /// <summary>
        /// The Selected* values are read only here, so a change made to Members after the page is
        /// created is not shown until a new instance is built.
        /// </summary>
        public SettingsViewModel() : base(Properties.Resources.SettingsPageTitle)
        {
            this.SelectedTemperature = Members.TemperatureUnit;
            this.SelectedPressure = Members.PressureUnit;
            this.SelectedDate = Members.DateUnit;
            // Only a true global flag maps to Demo; false is shown as Normal.
            this.SelectedApplicationMode = Utilities.glblnAppInDemoMode ? ApplicationMode.Demo : ApplicationMode.Normal;
            
        }

        public EnumListItemCollection<Temperature> TemperatureList => _temperatureList;
        public EnumListItemCollection<Pressure> PressureList => _pressureList;
        public EnumListItemCollection<Date> DateList => _dateList;
        public EnumListItemCollection<ApplicationMode> ApplicationModeList => _appModeList;


        public Temperature SelectedTemperature
        {
            get => _selectedTemperature;
            set
            {
                // Only the field changes here; Members keeps the old unit until Save runs.
                Set(ref _selectedTemperature, value);                  
            }
        }

        public Pressure SelectedPressure
        {
            get => _selectedPressure;
            set
            {
                Set(ref _selectedPressure, value);
            }
        }

        public Date SelectedDate
        {
            get => _selectedDate;
            set
            {
                Set(ref _selectedDate, value);
            }
        }

        public ApplicationMode SelectedApplicationMode
        {
            get => _selectedApplicationMode;
            set
            {
                Set(ref _selectedApplicationMode, value);
            }
        }
        public EnumListItemCollection<Region> RegionList => _regionList;
        public Region SelectedRegion
        {
            get => _selectedRegion;
            set
            {
                Set(ref _selectedRegion, value);
            }
        }
        /// <summary>
        /// Commands are created on first access and cached, so the view always gets the same
        /// instance.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(OnSaveCommandInvoked));
        public ICommand CancelCommand => _cancelCommand ?? (_cancelCommand = new RelayCommand(OnCancelCommandInvoked));

        private void OnCancelCommandInvoked()
        {
            // Cancelling needs no undo, because the Selected* values were never copied to Members.
            VELNOLOR.SimpleChildWindow.ChildWindowManager.CloseChildWindowAsync();
        }

        private void OnSaveCommandInvoked()
        {
            // The globals are assigned before SaveIniFile is called, so the running app uses the
            // new units whether or not the write succeeds.
            Members.TemperatureUnit = this.SelectedTemperature;
            Members.PressureUnit = this.SelectedPressure;
            Members.DateUnit = this.SelectedDate;
            // Any mode other than Demo turns demo mode off.
            Utilities.glblnAppInDemoMode = SelectedApplicationMode == ApplicationMode.Demo;

            // An empty array, so no custom setting names are passed to the ini writer.
            var customSettingsNames = new System.Collections.Generic.List<string>().ToArray();
            IniFileHandler.SaveIniFile(Utilities.glIniFileObj, true, customSettingsNames, null, null);
            // The message appears only after SaveIniFile returns.
            MessageBox.Show("Saved Successfully", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
