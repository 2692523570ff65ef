/*
 * Shows the app version and the current theme, lets the user switch theme by name, and opens the
 * privacy statement link. Its dependencies arrive through the constructor. OnNavigatedTo must run
 * before Theme and VersionDescription hold values, because nothing else fills them.
 */
using System;
using System.Windows.Input;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Contracts.ViewModels;
using VELNOLOR.Helpers;
using VELNOLOR.Models;
using VELNOLOR.Properties;
using VELNOLOR.SimpleChildWindow;

using Microsoft.Extensions.Options;

namespace VELNOLOR.ViewModels
{
    public class SettingsViewModelOld : _VELNOLORBaseViewModel, INavigationAware
    {
        private readonly AppConfig _appConfig;
        private readonly IThemeSelectorService _themeSelectorService;
        private readonly ISystemService _systemService;
        private readonly IApplicationInfoService _applicationInfoService;
        private AppTheme _theme;
        private string _versionDescription;
        private ICommand _setThemeCommand;
        private ICommand _privacyStatementCommand;

        public AppTheme Theme
        {
            get { return _theme; }
            set { Set(ref _theme, value); }
        }

        public string VersionDescription
        {
            get { return _versionDescription; }
            set { Set(ref _versionDescription, value); }
        }

        /// <summary>
        /// The command parameter is the theme name as a string, which OnSetTheme parses.
        /// </summary>
        public ICommand SetThemeCommand => _setThemeCommand ?? (_setThemeCommand = new RelayCommand<string>(OnSetTheme));

        public ICommand PrivacyStatementCommand => _privacyStatementCommand ?? (_privacyStatementCommand = new RelayCommand(OnPrivacyStatement));

        public SettingsViewModelOld(IOptions<AppConfig> appConfig, IThemeSelectorService themeSelectorService, ISystemService systemService, IApplicationInfoService applicationInfoService) : base(Resources.SettingsPageTitle)
        {
            // Only the options value is kept, and the privacy statement address is read from it
            // each time the command runs.
            _appConfig = appConfig.Value;
            _themeSelectorService = themeSelectorService;
            _systemService = systemService;
            _applicationInfoService = applicationInfoService;
        }

        public void OnNavigatedTo(object parameter)
        {
            // Refreshed on every navigation to the page: the product name, a dash, then whatever
            // GetVersion returns.
            VersionDescription = $"VELNOLOR - {_applicationInfoService.GetVersion()}";
            Theme = _themeSelectorService.GetCurrentTheme();
        }

        private void OnSetTheme(string themeName)
        {
            // Enum.Parse is case-sensitive and throws for a name that is not an AppTheme member,
            // so the view's parameter strings must match member names exactly.
            var theme = (AppTheme)Enum.Parse(typeof(AppTheme), themeName);
            // Theme is not updated here, so the bound value stays as it was until the next
            // OnNavigatedTo.
            _themeSelectorService.SetTheme(theme);
        }

        private void OnPrivacyStatement()
        {
            _systemService.OpenInWebBrowser(_appConfig.PrivacyStatement);
        }

        public void OnNavigatedFrom()
        {
        }
    }
}
