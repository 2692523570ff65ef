using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using Microsoft.Extensions.Hosting;

using Renritia.Common;
using VELNOLOR.Contracts.Services;
using VELNOLOR.Contracts.Views;
using VELNOLOR.ViewModels;

namespace VELNOLOR.Services
{
    /// <summary>
    /// Started by the host: loads the saved settings, shows the ShellWindow, puts navigation on its
    /// frame and opens the Home page. OpenReport opens the Reports page on a file.
    /// </summary>
    public class ApplicationHostService : IHostedService
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly INavigationService _navigationService;
        private readonly IPersistAndRestoreService _persistAndRestoreService;
        private readonly IThemeSelectorService _themeSelectorService;
        private IShellWindow _shellWindow;
        private bool _isInitialized;

        public ApplicationHostService(IServiceProvider serviceProvider, INavigationService navigationService, IThemeSelectorService themeSelectorService, IPersistAndRestoreService persistAndRestoreService)
        {
            _serviceProvider = serviceProvider;
            _navigationService = navigationService;
            _themeSelectorService = themeSelectorService;
            _persistAndRestoreService = persistAndRestoreService;
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            await InitializeAsync();

            await HandleActivationAsync();

            _isInitialized = true;
        }

        public async Task StopAsync(CancellationToken cancellationToken)
        {
            _persistAndRestoreService.PersistData();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Opens the Reports page on an .adx or .aax file.
        /// </summary>
        public void OpenReport(string filePath)
        {
            _navigationService.NavigateTo(typeof(ReportsViewModel).FullName, filePath);
        }

        private async Task InitializeAsync()
        {
            if (!_isInitialized)
            {
                // The saved units, date format and demo mode are in effect before any page is built.
                Utilities.glIniFileObj = IniFileHandler.LoadIniFile();
                _persistAndRestoreService.RestoreData();
                _themeSelectorService.InitializeTheme();
                await Task.CompletedTask;
            }
        }

        private async Task HandleActivationAsync()
        {
            if (!Application.Current.Windows.OfType<IShellWindow>().Any())
            {
                _shellWindow = _serviceProvider.GetService(typeof(IShellWindow)) as IShellWindow;
                _navigationService.Initialize(_shellWindow.GetNavigationFrame());
                _shellWindow.ShowWindow();
                _navigationService.NavigateTo(typeof(MainViewModel).FullName);
                await Task.CompletedTask;
            }
        }
    }
}
