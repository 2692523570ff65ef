/*
 * Builds the page's view and binds it to the view model it receives.
 */
using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class DetailsPage
    {
        public DetailsPage(DetailsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
