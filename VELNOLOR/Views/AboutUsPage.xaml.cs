/*
 * Shows the About page, bound to the AboutUsViewModel from the container.
 */
using System.Windows.Controls;

using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class AboutUsPage : Page
    {
        public AboutUsPage(AboutUsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
