/*
 * Drives the main menu through a single navigate command. The command maps each menu action to a
 * page's view-model type name and hands that name to the navigation service. It remembers whether
 * the setup page was the last page opened. While it was, every navigation is blocked as long as
 * the current instance reports an upgrade in progress. The connection state is read once during
 * construction.
 */
using System.Windows.Input;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Helpers;

using static Renritia.CANManager.CANDriver;

namespace VELNOLOR.ViewModels
{
    public class MainViewModel : _VELNOLORBaseViewModel
    {
        /// <summary>
        /// True only while the last page-opening action was Setup; it starts false, so the upgrade
        /// check is off until setup is opened.
        /// </summary>
        bool isInSetupPage = false;
        private readonly INavigationService _navigationService;

        public MainViewModel(INavigationService navigationService)
        : base(Properties.Resources.MainPageTitle)
        {
            _navigationService = navigationService;
			VerifyCANChannel();
			// This is a one-time copy; IsConnected does not follow later changes of
			// IsControllerOnline unless something sets it again.
			IsConnected = _VELNOLORBaseViewModel.IsControllerOnline;
        }

        private ICommand _navigateCommnad;
		private bool _isConnected;

		/// <summary>
		/// Built on first read and reused afterwards, so every binding shares one command instance
		/// whose CanExecute is the upgrade check.
		/// </summary>
		public  ICommand NavigateCommnad => _navigateCommnad ?? (_navigateCommnad = new RelayCommand<ActionType>(OnNavigateCommnadInvoked, CanExecuteNavigateComand));

	    public bool IsConnected
		{
		    get { return _isConnected; }
		    set { Set(ref _isConnected, value); }
		}

        private bool CanExecuteNavigateComand(ActionType t)
        {
            // Navigation is refused only when all three conditions hold; with no current instance,
            // or away from setup, every action is allowed.
            if (isInSetupPage && GetCurrentInstance() != null && GetCurrentInstance().CheckIsUpgradeInprogress())
            {
                return false;
            }

            return true;
        }

		private void OnNavigateCommnadInvoked(ActionType parameter)
		{
            switch (parameter)
            {
                case ActionType.Status:
                    _navigationService.NavigateTo(typeof(VELNOLORControllerStatusViewModel).FullName);
                    break;
                case ActionType.Setup:
                    _navigationService.NavigateTo(typeof(VELNOLORControllerSetupViewModel).FullName);
                    break;
				case ActionType.Configurations:
					_navigationService.NavigateTo(typeof(ConfigurationsViewModel).FullName);
					break;
				case ActionType.Reports:
					_navigationService.NavigateTo(typeof(ReportsViewModel).FullName);
					break;
                case ActionType.Monitor:
                    _navigationService.NavigateTo(typeof(MonitorViewModel).FullName);
                    break;
				case ActionType.OpenDownloads:
					_navigationService.NavigateTo(typeof(DataDownloadViewModel).FullName);
					break;
                case ActionType.USBOperations:
					_navigationService.NavigateTo(typeof(USBOperationsViewModel).FullName);
                    break;
                case ActionType.About:
					_navigationService.NavigateTo(typeof(AboutUsViewModel).FullName);
                    break;
                // These actions open no page, so the setup flag keeps its value.
                case ActionType.Dashboard:
                case ActionType.ComponentTest:
                case ActionType.Diagnosis:
                default:
                    return;
            }
            // Reached only after a page was opened. Setup sets the flag and any other page clears
            // it, e.g. Setup then Status leaves it false and lifts the block.
            isInSetupPage = parameter == ActionType.Setup;
		}
    }
}
