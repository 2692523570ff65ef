/*
 * Loads sample orders into a bindable list each time the page is navigated to and selects the
 * first one; leaving the page does nothing.
 */
using System.Collections.ObjectModel;
using System.Linq;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Contracts.ViewModels;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;

using Microsoft.Extensions.DependencyInjection;

namespace VELNOLOR.ViewModels
{
    public class MasterDetailViewModel : _VELNOLORBaseViewModel, INavigationAware
    {
        private readonly ISampleDataService _sampleDataService;

        public MasterDetailViewModel(ISampleDataService sampleDataService)
            : base(Properties.Resources.MasterDetailPageTitle)
        {
            _sampleDataService = sampleDataService;
        }

        public ObservableCollection<SampleOrder> SampleItems { get; private set; } = new ObservableCollection<SampleOrder>();

        private SampleOrder _selected;
        public SampleOrder Selected
        {
            get { return _selected; }
            set { Set(ref _selected, value); }
        }

        /// <summary>
        /// Because this is async void, the navigation caller cannot await it. The list is cleared
        /// before the await, so old items disappear while the data loads.
        /// </summary>
        public async void OnNavigatedTo(object parameter)
        {
            SampleItems.Clear();
            var data = await _sampleDataService.GetMasterDetailDataAsync();

            foreach (var item in data)
            {
                SampleItems.Add(item);
            }

            // If the service returns no items, First() throws InvalidOperationException.
            Selected = SampleItems.First();
        }

        public void OnNavigatedFrom()
        {
        }
    }
}
