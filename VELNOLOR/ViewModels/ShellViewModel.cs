/*
 * Drives the shell's hamburger menu. It turns menu clicks into navigation service calls, keeps the
 * selected menu item in step with Navigated events, and decides when back and menu navigation are
 * allowed. Loaded subscribes to Navigated and queues a controller check at idle dispatcher
 * priority, and Unloaded unsubscribes; the two must pair up, or handlers pile up. Navigation is
 * refused while the service reports the setup page and the current CAN driver reports an upgrade
 * in progress. Back also requires IsHamburgerItemsEnable.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Helpers;
using VELNOLOR.Properties;

using MahApps.Metro.Controls;
using Renritia.CANManager;


namespace VELNOLOR.ViewModels
{
    public class ShellViewModel : _VELNOLORBaseViewModel
    {
        private readonly INavigationService _navigationService;

        private HamburgerMenuItem _selectedMenuItem;
        private HamburgerMenuItem _selectedOptionsMenuItem;
        private RelayCommand _goBackCommand;
        private ICommand _menuItemInvokedCommand;
        private ICommand _optionsMenuItemInvokedCommand;
        private ICommand _loadedCommand;
        private ICommand _unloadedCommand;
        private bool _isPaneOpen;
        private bool _isHamburgerItemsEnable;

        public bool IsPaneOpen
        {
            get { return _isPaneOpen; }
            // Each time the pane opens or closes, UpdateHamburgerMenuItems runs again.
            set { Set(ref _isPaneOpen, value); UpdateHamburgerMenuItems(); }
        }

        public HamburgerMenuItem SelectedMenuItem
        {
            get { return _selectedMenuItem; }
            set { Set(ref _selectedMenuItem, value); }
        }

        public HamburgerMenuItem SelectedOptionsMenuItem
        {
            get { return _selectedOptionsMenuItem; }
            set { Set(ref _selectedOptionsMenuItem, value); }
        }

        public bool IsHamburgerItemsEnable
        {
            get { return _isHamburgerItemsEnable; }
            // Back availability depends on this flag, so the back button is told to requery
            // whenever the flag changes.
            set { Set(ref _isHamburgerItemsEnable, value); GoBackCommand.OnCanExecuteChanged(); }
        }

        /// <summary>
        /// A single options entry for SettingsViewModel; OnNavigated finds it by matching the
        /// type's full name.
        /// </summary>
        public ObservableCollection<HamburgerMenuItem> OptionMenuItems { get; } = new ObservableCollection<HamburgerMenuItem>()
            {
                new HamburgerMenuGlyphItem() { Label = Resources.ShellSettingsPage, Glyph = @"/Resources/settings.png", TargetPageType = typeof(SettingsViewModel), Tag = "0" }
            };

        /// <summary>
        /// Typed as RelayCommand rather than ICommand so that OnCanExecuteChanged can be raised on
        /// it.
        /// </summary>
        public RelayCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new RelayCommand(OnGoBack, CanGoBack));

        /// <summary>
        /// Both menu commands share CanExecuteNavigateComand, so an upgrade running on the setup
        /// page blocks menu navigation as well as back.
        /// </summary>
        public ICommand MenuItemInvokedCommand => _menuItemInvokedCommand ?? (_menuItemInvokedCommand = new RelayCommand(OnMenuItemInvoked, CanExecuteNavigateComand));

        public ICommand OptionsMenuItemInvokedCommand => _optionsMenuItemInvokedCommand ?? (_optionsMenuItemInvokedCommand = new RelayCommand(OnOptionsMenuItemInvoked, CanExecuteNavigateComand));

        public ICommand LoadedCommand => _loadedCommand ?? (_loadedCommand = new RelayCommand(OnLoaded));

        public ICommand UnloadedCommand => _unloadedCommand ?? (_unloadedCommand = new RelayCommand(OnUnloaded));

        public ShellViewModel(INavigationService navigationService) : base("")
        {
            _navigationService = navigationService;

            // Setting this in the constructor raises OnCanExecuteChanged, which creates the back
            // command early.
            IsHamburgerItemsEnable = true;
        }

        private void CheckControllerStatus()
        {
            // ContextIdle defers the check until the dispatcher has finished its higher-priority
            // work for the newly loaded shell.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                CheckConnection();
            }));
        }
         
        /// <summary>
        /// VerifyCANChannel completes first, and only then is the menu update awaited.
        /// </summary>
        private async void CheckConnection()
        {            
            VerifyCANChannel();
            await UpdateHamburgerMenuItems();
        }      

        private void OnLoaded()
        {
            _navigationService.Navigated += OnNavigated;
            
            CheckControllerStatus();
        }

        private void OnUnloaded()
        {
            _navigationService.Navigated -= OnNavigated;
            
        }

        /// <summary>
        /// Back is refused while the menu is: during a download and during a software upgrade.
        /// </summary>
        private bool CanGoBack()
        {
            return _navigationService.CanGoBack && IsHamburgerItemsEnable && CanExecuteNavigateComand();
        }

        private void OnGoBack()
        {
            _navigationService.GoBack();
        }

        private void OnMenuItemInvoked()
        {
            // SelectedMenuItem must already be set when the command runs.
            NavigateTo(SelectedMenuItem.TargetPageType);
        }

        private void OnOptionsMenuItemInvoked()
        {
            NavigateTo(SelectedOptionsMenuItem.TargetPageType);
        }

        private bool CanExecuteNavigateComand()
        {
            // The && order matters: the driver instance is checked for null before
            // CheckIsUpgradeInprogress is called. For example, on the setup page with no driver
            // instance the method returns true.
            if (_navigationService.IsInSetupPage && CANDriver.GetCurrentInstance() != null && CANDriver.GetCurrentInstance().CheckIsUpgradeInprogress())
            {
                return false;
            }
            else
            {
                return true;
            }
           
        }

        private void NavigateTo(Type targetViewModel)
        {
            if (targetViewModel != null)
            {
                _navigationService.NavigateTo(targetViewModel.FullName, null,false);

                UpdateHamburgerMenuItems();
            }

            // The pane closes after every menu pick, even when the target type is null and no
            // navigation happened.
            if (IsPaneOpen)
            {
                IsPaneOpen = false;
            }
        }

        private void OnNavigated(object sender, string viewModelName)
        {
            // The main menu is searched first. On a match, SelectedOptionsMenuItem is left as it
            // was. Otherwise it is set to the options match, or to null if there is none, which
            // clears the options selection.
            var item = MenuItems
                .OfType<HamburgerMenuItem>()
                .FirstOrDefault(i => viewModelName == i.TargetPageType?.FullName);
            if (item != null)
            {
                SelectedMenuItem = item;
            }
            else
            {
                SelectedOptionsMenuItem = OptionMenuItems
                    .OfType<HamburgerMenuItem>()
                    .FirstOrDefault(i => viewModelName == i.TargetPageType?.FullName);
            }

            // Navigation changes the history, so back availability is requeried.
            GoBackCommand.OnCanExecuteChanged();
        }
    }
}
