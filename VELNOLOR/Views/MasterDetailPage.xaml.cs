/*
 * Builds the view, then makes the given view model the binding source.
 */
using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class MasterDetailPage
    {
        public MasterDetailPage(MasterDetailViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
