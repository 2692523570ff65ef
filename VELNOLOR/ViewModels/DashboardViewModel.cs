/*
 * Loads two lists of file details from the dashboard service, recent downloads and recent
 * configurations, into observable collections for the page. The constructor starts loading both
 * lists. Setting either date property reloads only its own list, passing that date to the service.
 * Every loaded item gets its display text built from its date, using the base class's date format
 * plus hours and minutes. The click command and OnNavigatedFrom have empty bodies.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;
using VELNOLOR.Contracts.Services;
using VELNOLOR.Helpers;

namespace VELNOLOR.ViewModels
{
    public class DashboardViewModel: _VELNOLORBaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IDashboardService _dataService;
        private ICommand _dataItemClickedCommand;
        /// <summary>
        /// Starts as null and is passed unchanged to the service, so the constructor's first load
        /// has no selected date.
        /// </summary>
        private DateTime? _selectedDownloadsDate = null;
        private DateTime? _selectedConfigsDate = null;

        public object SelectedItem { get; set; }
        public ObservableCollection<FileDetail> VELNOLORFiles { get; private set; } = new ObservableCollection<FileDetail>();
        public ObservableCollection<FileDetail> IntelliSetFiles { get; private set; } = new ObservableCollection<FileDetail>();

        public DashboardViewModel(INavigationService navigationService, IDashboardService dashboardService):base(Properties.Resources.DashboardPageTitle)
        {
            _dataService = dashboardService;
            _navigationService = navigationService;
            Init_Dashboard();
        }

        public ICommand ItemClickedCommand
        {
            // The command is created on the first read and the same instance is returned after
            // that.
            get { return _dataItemClickedCommand ?? (_dataItemClickedCommand = new RelayCommand(OnItemClicked)); }
        }

        public DateTime? SelectedDownloadsDate
        {
            get { return _selectedDownloadsDate; }
            set
            {
                // Set stores the value before the refresh reads the field, so the reload uses the
                // new date. The refresh is called on every assignment, whatever Set returns.
                Set(ref _selectedDownloadsDate, value);
                RefreshDownloads();
            }
        }

        public DateTime? SelectedConfigsDate
        {
            get { return _selectedConfigsDate; }
            set
            {
                Set(ref _selectedConfigsDate, value);
                RefreshConfigurations();
            }
        }

        private async void RefreshDownloads()
        {
            // Clearing before the await empties the list while the query runs. New items are
            // appended in the order the service returns them.
            VELNOLORFiles.Clear();

            var data = await _dataService.GetRecentDownloadsAsync(_selectedDownloadsDate);

            foreach (var item in data)
            {
                // If DateFormatSelected is "dd/MM/yyyy", the pattern becomes "dd/MM/yyyy HH:mm",
                // with a 24-hour time. The format is read on each refresh, so a changed format
                // shows at the next reload.
                item.DateAsString = item.Date.ToString(DateFormatSelected + " HH:mm");
                VELNOLORFiles.Add(item);
            }

            await Task.CompletedTask;
        }

        private async void RefreshConfigurations()
        {
            IntelliSetFiles.Clear();

            var data = await _dataService.GetRecentConfigurationsAsync(_selectedConfigsDate);

            foreach (var item in data)
            {
                item.DateAsString = item.Date.ToString(DateFormatSelected + " HH:mm");
                IntelliSetFiles.Add(item);
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// The constructor does not await this, so it returns before any data arrives.
        /// Configurations are requested only after the downloads query has finished.
        /// </summary>
        private async void Init_Dashboard()
        {
            VELNOLORFiles.Clear();
            IntelliSetFiles.Clear();

            var velnolor_data = await _dataService.GetRecentDownloadsAsync(_selectedDownloadsDate);
            var iset_data = await _dataService.GetRecentConfigurationsAsync(_selectedConfigsDate);

            foreach (var item in velnolor_data)
            {
                item.DateAsString = item.Date.ToString(DateFormatSelected + " HH:mm");
                VELNOLORFiles.Add(item);
            }

            foreach (var item in iset_data)
            {
                item.DateAsString = item.Date.ToString(DateFormatSelected + " HH:mm");
                IntelliSetFiles.Add(item);
            }

            await Task.CompletedTask;
        }

        public void OnNavigatedFrom()
        {
        }

        private void OnItemClicked()
        {
        }
    }
}
