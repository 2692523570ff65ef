/*
 * Holds the bound state of a page header and toolbar as notifying properties. This covers the page
 * title, the visibility and enabled state of the refresh, reset, download, open and save buttons,
 * the unit identity strings, and file size and elapsed-time details. The constructor shows all
 * five buttons, hides the current file and puts the identity fields into their offline defaults.
 * The owner assigns the download, open, save, refresh and reset commands. Only the settings
 * command is built here; it opens a modal settings child window over the shell window.
 */
using System.Windows;
using System.Windows.Input;

using VELNOLOR.Helpers;
using VELNOLOR.SimpleChildWindow;
using System;
using VELNOLOR.Views.Controls;

namespace VELNOLOR.ViewModels
{
	public class ModelInfoViewModel : Observable
	{
		#region Variables

		bool _isCurrentFileVisible;

		bool _isRefeshButtonVisible;		
		bool _isResetButtonVisible;		
		bool _isDownloadButtonVisible;		
		bool _isOpenButtonVisible;		
		bool _isSaveButtonVisible;		
		/// <summary>
		/// The controller counts as connected from the start until the owner sets this to false.
		/// </summary>
		bool _isControllerConnetced = true;		
        bool _isNewCCUBoard;

		string _version;
		string _unitModelNumber;
		string _unitSerialNumber;
		string _tractorSerialNumber;
		string _currentFile;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// The visibility flags are set before the offline defaults, and the button captions come
		/// from resources, so a new instance never shows blank captions.
		/// </summary>
		public ModelInfoViewModel(string pageTitle)
		{
			IsRefeshButtonVisible = true;
			IsResetButtonVisible = true;
			IsDownloadButtonVisible = true;
			IsOpenButtonVisible = true;
			IsSaveButtonVisible = true;
			IsCurrentFileVisible = false;
			PageTitle = pageTitle;

			DefaultOfflineSettings();
            OpenButtonText = Properties.Resources.Button_Open;
            SaveButtonText = Properties.Resources.Button_Save;
        }

		/// <summary>
		/// This is public so it can be called again to put the four identity fields back to their
		/// offline placeholders. Note that Version takes a separate offline value.
		/// </summary>
		public void DefaultOfflineSettings()
		{
			UnitModelNumber = DefaultVELNOLORConstants.DefaultOfflineStringValue;
			UnitSerialNumber = DefaultVELNOLORConstants.DefaultOfflineStringValue;
			TractorSerialNumber = DefaultVELNOLORConstants.DefaultOfflineStringValue;
			Version = DefaultVELNOLORConstants.DefaultOfflineVersionValue;
		}

		#endregion Constructor

		#region Commands

		public ICommand DownloadCommand { get; set; }
		public ICommand OpenCommand { get; set; }
		public ICommand SaveCommand { get; set; }
		public ICommand RefreshCommand { get; set; }
		public ICommand ResetCommand { get; set; }

		/// <summary>
		/// The getter creates a new RelayCommand on every read instead of caching one. Each binding
		/// evaluation therefore gets a fresh instance with no CanExecute check.
		/// </summary>
		public ICommand SettingsCommand
		{
			get
			{
				return new RelayCommand(OnSettingsCommandInvoked);
			}
		}

		private void OnSettingsCommandInvoked()
		{
			// The returned task is not awaited, so this handler returns without waiting for the
			// window to close and drops its bool result. A fresh SettingsViewModel is built each
			// time.
			ChildWindowManager.ShowChildWindowAsync<bool>(_VELNOLORBaseViewModel.ShellWindow, new SettingsChildWindow(new SettingsViewModel()) {IsModal = true, Title = Properties.Resources.SettingsPageTitle });
		}

		#endregion Commands

		#region Self Properties 

		public bool IsCurrentFileVisible
		{
			get { return _isCurrentFileVisible; }
			set      { Set(ref _isCurrentFileVisible, value); }
		}

		public bool IsRefeshButtonVisible
		{
			get { return _isRefeshButtonVisible; }
			set { Set(ref _isRefeshButtonVisible, value); }
		}

		public bool IsResetButtonVisible
		{
			get { return _isResetButtonVisible; }
			set { Set(ref _isResetButtonVisible, value); }
		}

		public bool IsDownloadButtonVisible
		{
			get { return _isDownloadButtonVisible; }
			set { Set(ref _isDownloadButtonVisible, value); }
		}

		public bool IsOpenButtonVisible
		{
			get { return _isOpenButtonVisible; }
			set { Set(ref _isOpenButtonVisible, value); }
		}

		public bool IsSaveButtonVisible
		{
			get { return _isSaveButtonVisible; }
			set { Set(ref _isSaveButtonVisible, value); }
		}

		public bool IsControllerConnetced
		{
			get { return _isControllerConnetced; }
			set { Set(ref _isControllerConnetced, value); }
		}

		public bool IsNewCCUBoard
		{
			get { return _isNewCCUBoard; }
			set { Set(ref _isNewCCUBoard, value); }
		}

        public string Version
        {
            get { return _version; }
            set
            {
                // Null, empty or whitespace-only input becomes the offline version value, so after
                // construction Version never holds blank text.
                if (String.IsNullOrWhiteSpace(value))
                {
                    value = DefaultVELNOLORConstants.DefaultOfflineVersionValue;
                }
                Set(ref _version, value);
            }
        }

        public string UnitModelNumber
        {
            get { return _unitModelNumber; }
            set
            {
                // This uses the same whitespace rule as Version: "  " is replaced by the offline
                // placeholder.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = DefaultVELNOLORConstants.DefaultOfflineStringValue;
                }
                Set(ref _unitModelNumber, value);
            }
        }

        public string UnitSerialNumber
        {
            get { return _unitSerialNumber; }
            set
            {
                // IsNullOrEmpty is used here, so unlike UnitModelNumber a value of "  " is stored
                // as it is; only null and "" become the placeholder.
                if (string.IsNullOrEmpty(value))
                {
                    value = DefaultVELNOLORConstants.DefaultOfflineStringValue;
                }
                Set(ref _unitSerialNumber, value);
            }
        }

        public string TractorSerialNumber
        {
            get { return _tractorSerialNumber; }
            set
            {
                // This has the same null-or-empty rule as UnitSerialNumber, so whitespace-only
                // text is kept.
                if (string.IsNullOrEmpty(value))
                {
                    value = DefaultVELNOLORConstants.DefaultOfflineStringValue;
                }
                Set(ref _tractorSerialNumber, value);
            }
        }

		/// <summary>
		/// No default is applied; the value stays null until set, and the constructor hides it
		/// through IsCurrentFileVisible.
		/// </summary>
		public string CurrentFile
		{
			get { return _currentFile; }
			set
			{
				Set(ref _currentFile, value);
			}
		}

		string mPageTitle;
		public string PageTitle
		{
			get { return mPageTitle; }
			set { Set(ref mPageTitle, value); }
		}

		/// <summary>
		/// The enabled flags start true and are independent of the visibility flags, so a button
		/// can be visible but disabled.
		/// </summary>
		bool mIsOpenButtonEnabled = true;
		public bool IsOpenButtonEnabled
		{
			get { return mIsOpenButtonEnabled; }
			set { Set(ref mIsOpenButtonEnabled, value); }
		}

		bool mIsSaveButtonEnabled = true;
		public bool IsSaveButtonEnabled
		{
			get { return mIsSaveButtonEnabled; }
			set { Set(ref mIsSaveButtonEnabled, value); }
		}

		bool mIsRefreshButtonEnabled = true;
		public bool IsRefreshButtonEnabled
		{
			get { return mIsRefreshButtonEnabled; }
			set { Set(ref mIsRefreshButtonEnabled, value); }
		}

		bool mIsResetButtonEnabled = true;
		public bool IsResetButtonEnabled
		{
			get { return mIsResetButtonEnabled; }
			set { Set(ref mIsResetButtonEnabled, value); }
		}

		bool mSaveToAppFolder;
		public bool SaveToAppFolder
		{
			get { return mSaveToAppFolder; }
			set
			{
				Set(ref mSaveToAppFolder, value);
			}
		}

		bool mIsWriteToUSBVisible;
		public bool IsWriteToUSBVisible
		{
			get { return mIsWriteToUSBVisible; }
			set { Set(ref mIsWriteToUSBVisible, value); }
		}

		// Assigned after the page is bound (ConfigurationsViewModel.OnNavigatedTo), so it notifies.
		ICommand mWriteToUSBCommand;
		public ICommand WriteToUSBCommand
		{
			get { return mWriteToUSBCommand; }
			set { Set(ref mWriteToUSBCommand, value); }
		}

		string mAppSettingsFolderPath;
		public string AppSettingsFolderPath
		{
			get { return mAppSettingsFolderPath; }
			set { Set(ref mAppSettingsFolderPath, value); }
		}

		string mOpenButtonText;
		public string OpenButtonText
		{
			get { return mOpenButtonText; }
			set { Set(ref mOpenButtonText, value); }
		}

		string mSaveButtonText;
		public string SaveButtonText
		{
			get { return mSaveButtonText; }
			set { Set(ref mSaveButtonText, value); }
		}

		/// <summary>
		/// The file size and elapsed time are stored as ready-made text; both start hidden and null
		/// until the owner fills them.
		/// </summary>
		bool mIsFileSizeVisible;
		public bool IsFileSizeVisible
		{
			get { return mIsFileSizeVisible; }
			set { Set(ref mIsFileSizeVisible, value); }
		}

		bool mIsElapsedTimeVisible;
		public bool IsElapsedTimeVisible
		{
			get { return mIsElapsedTimeVisible; }
			set { Set(ref mIsElapsedTimeVisible, value); }
		}

		string mFileSize;
		public string FileSize
		{
			get { return mFileSize; }
			set { Set(ref mFileSize, value); }
		}

		string mElapsedTime;
		public string ElapsedTime
		{
			get { return mElapsedTime; }
			set { Set(ref mElapsedTime, value); }
		}

		#endregion Self Properties 
	}
}
