/*
 * Page that hands its web view control to the view model during construction and passes
 * navigation-completed events on to it.
 */
using System.Windows.Controls;

using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class WebViewPage : Page
    {
        private readonly WebViewViewModel _viewModel;

        public WebViewPage(WebViewViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            _viewModel = viewModel;
            // This runs after InitializeComponent, so webView already exists when it is handed
            // over.
            _viewModel.Initialize(webView);
        }

        private void OnNavigationCompleted(object sender, Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT.WebViewControlNavigationCompletedEventArgs e)
        {
            _viewModel.OnNavigationCompleted(e);
        }
    }
}
