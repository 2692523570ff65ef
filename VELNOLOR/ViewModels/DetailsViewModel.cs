/*
 * Holds the text shown on the details page, taken from the navigation parameter when the page is
 * reached.
 */
using System.Threading.Tasks;

using VELNOLOR.Contracts.Services;
using VELNOLOR.Contracts.ViewModels;

namespace VELNOLOR.ViewModels
{
    public class DetailsViewModel : _VELNOLORBaseViewModel, INavigationAware
    {
        private readonly INavigationService _navigationService;

        public DetailsViewModel(INavigationService navigationService) : base(Properties.Resources.DetailsPageTitle)
        {
            _navigationService = navigationService;
        }

        private string _item;
        public string Item
        {
            get { return _item; }
            set { Set(ref _item, value); }
        }

        public async void OnNavigatedTo(object parameter)
        {
            // A null parameter leaves Item as it was. Any other object is shown through its
            // ToString result.
            if (parameter != null)
            {
                Item = parameter.ToString();
            }

            await Task.CompletedTask;
        }

        public void OnNavigatedFrom()
        {
        }
    }
}
