/*
 * Starts the WPF application: it builds a generic host whose service container supplies every
 * service, page and view model, then starts it. If the first command-line argument names a .adx or
 * .aax file, that file goes to the hosted ApplicationHostService to open as a report. On exit it
 * shuts down the CAN controller channel before stopping and disposing the host. Static helpers
 * restore and focus a window, and find or kill another process by name. Unhandled exceptions from
 * the AppDomain and the dispatcher are only written to the CAN log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Contracts.Views;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Services;
using VELNOLOR.Models;
using VELNOLOR.Services;
using VELNOLOR.ViewModels;
using VELNOLOR.Views;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using Syncfusion.Licensing;
using System.Text;
using System.Windows.Threading;
using Renritia.Common;

namespace VELNOLOR
{
    // For more inforaztion about application lifecyle events see https://docs.microsoft.com/dotnet/framework/wpf/app-development/application-management-advanced
    // WPF UI elements use language en-US by default.
    // If you need to support other cultures make sure you add converters and review dates and numbers in your UI to ensure everything adapts correctly.
    // Tracking issue for improving this is https://github.com/dotnet/wpf/issues/1946
    public partial class App : Application
    {
        /// <summary>
        /// Null until OnStartup builds it and again after OnExit, so GetService throws
        /// NullReferenceException outside that window.
        /// </summary>
        private IHost _host;

        // Import User32.dll to bring an existing window to the front

        [DllImport("user32.dll", EntryPoint = "ShowWindow", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "IsIconic", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool IsIconic(IntPtr handle);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Restores the window first if it is minimized, because bringing a minimized window to the
        /// foreground would leave it shown only as an icon.
        /// </summary>
        public static void SetForeGroundMainWindow(IntPtr mainWindowHandle)
        {
            if (IsIconic(mainWindowHandle))
            {
                ShowWindow(mainWindowHandle, (int)ShowWindowEnum.Restore);
            }

            SetForegroundWindow(mainWindowHandle);
        }

        /// <summary>
        /// Returns null when T is not registered or the resolved object is not a T.
        /// </summary>
        public T GetService<T>()
            where T : class
            => _host.Services.GetService(typeof(T)) as T;

        public App()
        {
            // Registering in the constructor runs before OnStartup, so the license is set before
            // any window or control is created.
            SyncfusionLicenseProvider.RegisterLicense("YOUR-SYNCFUSION-LICENSE-KEY");
        }

        private async void OnStartup(object sender, StartupEventArgs e)
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            string appLocation = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            _host = Host.CreateDefaultBuilder(e.Args)
            .ConfigureAppConfiguration(c =>
            {
                // Configuration files are resolved from the executable's folder rather than the
                // working directory, which can differ when the app is opened through a file
                // association.
                c.SetBasePath(appLocation);
            })
            .ConfigureServices(ConfigureServices)
            .Build();


            await _host.StartAsync();
            string filePath = String.Empty;
            // Only the first argument is checked, and the extension is lower-cased, so
            // "Report.ADX" gives ".adx" and matches.
            if (e.Args != null && e.Args.Count() > 0)
            {
                if (Path.GetExtension(e.Args[0]).ToLower() == ".adx" || Path.GetExtension(e.Args[0]).ToLower() == ".aax")
                {
                    filePath = e.Args[0];
                }
            }
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                // Resolving IHostedService yields the last registered hosted service; the report
                // opens only when that is ApplicationHostService, after StartAsync has already run
                // its startup.
                if (GetService<IHostedService>() is ApplicationHostService hostedService)
                {
                    hostedService.OpenReport(filePath);
                }
            }
            CANLogger.WriteLog("On Startup exit");
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logging is the only action; an AppDomain unhandled exception still ends the process.
            CANLogger.WriteLog("Domain Exception: " + e?.ExceptionObject?.ToString());
        }

        /// <summary>
        /// A null process is ignored and any exception from Kill is discarded, so this never
        /// throws.
        /// </summary>
        public static void KillProcess(Process process)
        {
            try
            {
                if (process != null)
                {
                    process.Kill();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first other process whose name is exactly "WelveVia" (ordinal,
        /// case-sensitive, without ".exe"), or null when none runs; the current process is excluded
        /// even if it has that name.
        /// </summary>
        public static Process GetWelveViaRunningProcess()
        {
            var currentProcess = Process.GetCurrentProcess();

            return Process.GetProcesses().Where(process => process.Id != currentProcess.Id && process.ProcessName.Equals("WelveVia", StringComparison.Ordinal)).FirstOrDefault();
        }

        private void ConfigureServices(HostBuilderContext context, IServiceCollection services)
        {
            // Services
            services.AddHostedService<ApplicationHostService>();
            // Singletons share one instance for the host's lifetime, so state kept in these
            // services is seen by every page.
            services.AddSingleton<IFileService, FileService>();
            services.AddSingleton<IApplicationInfoService, ApplicationInfoService>();
            services.AddSingleton<IPersistAndRestoreService, PersistAndRestoreService>();
            services.AddSingleton<IThemeSelectorService, ThemeSelectorService>();
            services.AddSingleton<ISystemService, SystemService>();
            services.AddSingleton<ISampleDataService, SampleDataService>();
            services.AddSingleton<IPageService, PageService>();
            services.AddSingleton<INavigationService, NavigationService>();
            services.AddSingleton<IDashboardService, DashboardService>();
            services.AddSingleton<IMonitorService, MonitorService>();
            services.AddSingleton<IConfiurationService, ConfiurationService>();
            services.AddSingleton<IModelService, ModelService>();
            // Shell window and its view model
            services.AddTransient<IShellWindow, ShellWindow>();
            // Transient registrations build a new page and view model on each resolve, so a page
            // shows fresh state each time it is requested.
            services.AddTransient<ShellViewModel>();

            // Pages and ViewModels
            services.AddTransient<MainViewModel>();
            services.AddTransient<MainPage>();

            services.AddTransient<MasterDetailViewModel>();
            services.AddTransient<MasterDetailPage>();

            services.AddTransient<SettingsViewModel>();
            services.AddTransient<SettingsPage>();

            services.AddTransient<DashboardViewModel>();
            services.AddTransient<DashboardPage>();

            services.AddTransient<AboutUsViewModel>();
            services.AddTransient<AboutUsPage>();

            services.AddTransient<DetailsViewModel>();
            services.AddTransient<DetailsPage>();

            services.AddTransient<MonitorViewModel>();
            services.AddTransient<MonitorPage>();

            services.AddTransient<ConfigurationsViewModel>();
            services.AddTransient<ConfigurationsPage>();

            services.AddTransient<VELNOLORControllerSetupViewModel>();
            services.AddTransient<VELNOLORControllerSetupPage>();

            services.AddTransient<VELNOLORControllerStatusViewModel>();
            services.AddTransient<VELNOLORControllerStatusPage>();

            services.AddTransient<DataDownloadViewModel>();
            services.AddTransient<DataDownloadPage>();

            services.AddTransient<USBOperationsViewModel>();
            services.AddTransient<USBOperationsPage>();

            // Reports page and view model are singletons, unlike the other pages, so their state
            // survives navigating away and back.
            services.AddSingleton<ReportsViewModel>();
            services.AddSingleton<ReportsPage>();

            // Configuration
            services.Configure<AppConfig>(context.Configuration.GetSection(nameof(AppConfig)));

            // Makes code-page encodings such as Windows-1252 available through
            // Encoding.GetEncoding, which .NET Core does not provide by default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private async void OnExit(object sender, ExitEventArgs e)
        {
            // The controller channel is uninitialized before the host stops; the null-conditional
            // skips this when no controller instance exists.
            ControllerService.GetInstance(Members.CANChannel)?.UnInitialize();
            await _host.StopAsync();
            _host.Dispose();
            _host = null;
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Handled is not set, so after logging the exception continues to WPF's default
            // handling.
            CANLogger.WriteLog($"Dispatcher Exception: Message {e?.Exception?.Message} \n  Stack Trace: {e?.Exception?.StackTrace}");
        }
    }
}
