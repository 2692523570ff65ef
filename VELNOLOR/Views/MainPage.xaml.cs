/*
 * Builds the page's view and sets the supplied view model as the data context for its bindings.
 */
using System.Windows.Controls;
using System.Windows.Markup;

using VELNOLOR.ViewModels;

using MahApps.Metro.Controls;

namespace VELNOLOR.Views
{
    public partial class MainPage : Page
    {
        public MainPage(MainViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
