/*
 * Runs a data-extraction download from a controller through a CANDriver and reports its progress
 * to the page. The constructor gets a driver for the device type of the selected channel. LoadData
 * then checks the controller connection and assigns the driver's size, progress and completion
 * callbacks. The download command runs LoadData again and refuses to start when not connected or
 * in demo mode. Otherwise it locks the page, the download button and the hamburger menu, resets
 * the progress and passes the chosen extraction range to the driver. The driver's callbacks then
 * set the progress maximum, advance the bar and, on completion, unlock the UI. The completion
 * callback also stores the file path that Open Report navigates with.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Helpers;
using VELNOLOR.Properties;

using Renritia.CANManager;
using Renritia.Common;

namespace VELNOLOR.ViewModels
{
    public  class DataDownloadViewModel : _VELNOLORBaseViewModel
    {
        #region Constructors
        public DataDownloadViewModel(INavigationService navigationService) : base(Resources.DataDownloadPageTitle)
        {
            mNavigationService = navigationService;
            // All-data starts selected, which matches the fallback in
            // GetSelectedExtractionRequest.
            IsAllDataChecked = true;
            
            // Initialize CANDriver
            if(canDriver == null)
            {
                // The device type comes from the selected CAN channel setting. The driver instance
                // is obtained for that type.
                UNICAN.DeviceType deviceType = Utility.GetSelectedDevice(Members.CANChannel);
                canDriver = CANDriver.GetInstance(deviceType);
            }

            // LoadData must run after the driver exists, because it assigns the driver's
            // callbacks.
            LoadData();
        }
        #endregion Constructors

        #region Public Properties
        public bool IsAllDataChecked   
        {
		    get{ return mIsAllDataChecked;}
		    set{ SetProperty(ref mIsAllDataChecked, value);}
        }

        public bool IsLast30DaysChecked
        {
		    get{ return mIsLast30DaysChecked;}
		    set{ SetProperty(ref mIsLast30DaysChecked, value);}
        }

        public bool IsLast7DaysChecked
        {
		    get{ return mIsLast7DaysChecked;}
		    set{ SetProperty(ref mIsLast7DaysChecked, value);}
        }

        public bool IsSinceLastDataExtract
        {
		    get{ return mIsSinceLastDataExtract;}
		    set{ SetProperty(ref mIsSinceLastDataExtract, value);}
        }

        public bool IsOpenReportEnable
        {
            get
            {
                return _isOpenReportEnable;
            }
            set
            {
                SetProperty(ref _isOpenReportEnable, value);
            }
        }


        public bool IsDownloadEnabled
        {
            get
            {
                return mIsDownloadEnabled;
            }
            set
            {
                SetProperty(ref mIsDownloadEnabled, value);
            }
        }

        public int MaximumProgress
        {
            get
            {
                return mMaximumProgress;
            }
            set
            {
                SetProperty(ref mMaximumProgress, value);
            }
        }

        public int CurrentProgress
        {
            get
            {
                return mCurrentProgress;
            }
            set
            {
                SetProperty(ref mCurrentProgress, value);
            }
        }

        public string UpgradeDesc
        {
            get
            {
                return mUpgradeDesc;
            }
            set
            {
                SetProperty(ref mUpgradeDesc, value);
            }
        }

        public bool IsPageEnabled
        {
		    get{ return mIsPageEnabled;}
		    set{ SetProperty(ref mIsPageEnabled, value);}
        }

        #endregion Public Properties

        #region Commands
        public ICommand DownloadCommand
        {
            get
            {
                // Each read builds a new RelayCommand, and the same applies to the other two
                // commands.
                return new RelayCommand(OnDownloadTrigger);
            }
        }

        public ICommand OpenReportCommand
        {
            get
            {
                return new RelayCommand(OnOpenReportTrigger);
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(OnRefreshCommandInvoked);
            }
        }
        #endregion Commands

        #region Private Methods
        private void LoadData()
        {
            // Any non-null result from Init_ControllerInfo(false) counts as connected. The result
            // sets both the shared ModelInfoViewModel flag and this page's own flag.
            if (Init_ControllerInfo(false) != null)
            {
                ModelInfoViewModel.IsControllerConnetced = true;
                isConnectedToController = true;
            }
            else
            {
                ModelInfoViewModel.IsControllerConnetced = false;
                isConnectedToController = false;
            }

            // Hands this page's refresh command to the shared model info panel, whose refresh
            // button Init_ButtonActions makes visible.
            ModelInfoViewModel.RefreshCommand = RefreshCommand;

            // Initialize CANDriver callback handlers
            canDriver.NotifySize = SetMaxSize;
            // The callbacks are assigned, not added, so each LoadData call replaces the driver's
            // previous handlers.
            canDriver.NotifyUpgradeProgress = DownloadProgressCallback;
            canDriver.NotifyUpgradeComplete = DownloadCompleteCallback;
        }

        /// <summary>
        /// Unlike LoadData, this updates only this page's connection flag and leaves
        /// ModelInfoViewModel.IsControllerConnetced as it was.
        /// </summary>
        private void OnRefreshCommandInvoked()
        {
            if (Init_ControllerInfo(false) != null)
            {
                isConnectedToController = true;
            }
            else
            {
                isConnectedToController = false;
            }
        }

        private void OnDownloadTrigger()
        {
            // Re-checks the connection just before downloading, so an earlier result does not
            // decide whether the download starts.
            LoadData();

            // Demo mode blocks the download even when a controller is connected.
            if(isConnectedToController == false || IsDemoMode)
            {
                MessageBox.Show("Not Connected. Try again.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // The UI stays locked until DownloadCompleteCallback re-enables it. The cancel,
                // no-data and final branches do that. A completion with updateProgress true leaves
                // the UI locked.
                IsOpenReportEnable = false;
                IsDownloadEnabled = false;
                IsPageEnabled = false;

                EnableDisableHamburgerMenus(false);

                CurrentProgress = 0;
                UpgradeDesc = string.Empty;
                
                CANEnums.DATA_EXTRACTION_REQUEST request = GetSelectedExtractionRequest();

                // The out file name is not used. The path shown later comes from the completion
                // callback.
                canDriver.Download(request, out string file);
            }
        }

        /// <summary>
        /// The flags are checked in a fixed order and the first true one wins. For example, if both
        /// 30-day and 7-day are true, the result is 30 days. With none true, the result falls back
        /// to all data.
        /// </summary>
        private CANEnums.DATA_EXTRACTION_REQUEST GetSelectedExtractionRequest()
        {
            if(IsAllDataChecked == true)
            {
                return CANEnums.DATA_EXTRACTION_REQUEST.EXTRACT_ALL_DATA;
            }
            else if(IsLast30DaysChecked == true)
            {
                return CANEnums.DATA_EXTRACTION_REQUEST.EXTRACT_LAST_30_DAYS;
            }
            else if (IsLast7DaysChecked == true)
            {
                return CANEnums.DATA_EXTRACTION_REQUEST.EXTRACT_LAST_7_DAYS;
            }
            else if(IsSinceLastDataExtract == true)
            {
                return CANEnums.DATA_EXTRACTION_REQUEST.EXTRACT_SINCE_LAST_DOWNLOAD;
            }

            return CANEnums.DATA_EXTRACTION_REQUEST.EXTRACT_ALL_DATA;
        }

        private void SetMaxSize(int maximum)
        {
            MaximumProgress = maximum;
        }

        /// <summary>
        /// int.MinValue marks a finished step and fills the bar. For example, with a maximum of
        /// 100, a current value of int.MinValue sets the progress to 100.
        /// </summary>
        private void DownloadProgressCallback(int current, string desc = "")
        {
            CurrentProgress = current != int.MinValue ? current : mMaximumProgress;
            UpgradeDesc = desc;
        }

        /// <summary>
        /// When updateProgress is true, only the status text changes. Otherwise the message is
        /// compared exactly against two known strings, and any other message is treated as a
        /// finished download.
        /// </summary>
        private void DownloadCompleteCallback(bool isUpdated, bool updateProgress, string message, string path = "")
        {
            if(updateProgress == true)
            {
                UpgradeDesc = message;
            }
            else
            {
                if(isUpdated == false && message == "Extraction cancelled")
                {
                    UpgradeDesc = "Extraction cancelled";

                    // Dispatcher.Invoke shows the box on the UI thread and blocks this callback
                    // until it is closed, so the page is re-enabled only after the user dismisses
                    // it.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        return MessageBox.Show("Extraction cancelled. Try again.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    });

                    IsPageEnabled = true;
                    IsDownloadEnabled = true;

                    EnableDisableHamburgerMenus(true);
                }
                else if (isUpdated == false && message == "MSG_EXTRACTION_NO_DATA")
                {
                    // The message key from the driver is replaced with readable text.
                    UpgradeDesc = "No Data received from Controller. Try again.";

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        return MessageBox.Show("No Data received from Controller. Try again.", ShellWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    });

                    IsPageEnabled = true;
                    IsDownloadEnabled = true;

                    EnableDisableHamburgerMenus(true);
                }
                else
                {
                    // Each non-empty path replaces the stored one, so the text and Open Report
                    // use the latest file.
                    if(string.IsNullOrEmpty(path) == false)
                    {
                        mDownloadedFilePath = path;
                    }

                    IsPageEnabled = true;
                    IsDownloadEnabled = true;

                    // If no path was ever received, mDownloadedFilePath is still empty and the
                    // text ends with "Path: " and nothing after it.
                    UpgradeDesc = message + Environment.NewLine + "Path: " + mDownloadedFilePath;
                    IsOpenReportEnable = true;

                    EnableDisableHamburgerMenus(true);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher. It changes nothing unless the shell
        /// window's DataContext is a ShellViewModel.
        /// </summary>
        private void EnableDisableHamburgerMenus(bool isEnable)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (ShellWindow.DataContext is ShellViewModel shell)
                {
                    shell.IsHamburgerItemsEnable = isEnable;
                }
            });
        }

        private void OnOpenReportTrigger()
        {
            // The stored download path goes to the reports page as the navigation parameter.
            mNavigationService.NavigateTo(typeof(ReportsViewModel).FullName, mDownloadedFilePath, false);
        }

        public override void Init_ButtonActions()
        {
            // On the shared panel, only the refresh button is shown for this page.
            ModelInfoViewModel.IsRefeshButtonVisible = true;
            ModelInfoViewModel.IsResetButtonVisible = false;
            ModelInfoViewModel.IsDownloadButtonVisible = false;
            ModelInfoViewModel.IsOpenButtonVisible = false;
            ModelInfoViewModel.IsSaveButtonVisible = false;
        }
        #endregion Private Methods

        #region Private Fields
        private bool _isOpenReportEnable;

        private CANDriver canDriver;
        /// <summary>
        /// Set by LoadData and OnRefreshCommandInvoked and read by OnDownloadTrigger.
        /// </summary>
        bool isConnectedToController = false;

        private INavigationService mNavigationService;
        
        private bool mIsAllDataChecked;
        private bool mIsLast30DaysChecked;
        private bool mIsLast7DaysChecked;
        private bool mIsSinceLastDataExtract;

        private bool mIsDownloadEnabled = true;

        /// <summary>
        /// Stays at 100 until the driver reports a size through SetMaxSize.
        /// </summary>
        private int mMaximumProgress = 100;
        private int mCurrentProgress;
        private string mUpgradeDesc;

        private bool mIsPageEnabled = true;
        /// <summary>
        /// Stays empty until a successful completion arrives with a non-empty path.
        /// </summary>
        private string mDownloadedFilePath = string.Empty;
        #endregion Private Fields
    }
}
