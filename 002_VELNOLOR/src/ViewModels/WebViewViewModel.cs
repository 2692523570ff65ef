using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;
using Microsoft.Toolkit.Wpf.UI.Controls;

using VELNOLOR.Helpers;

namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// WebViewPage's view model: keeps the page's WebView and shows a message when a navigation fails.
    /// </summary>
    public class WebViewViewModel : Observable
    {
        private WebView _webView;
        private bool _isShowingFailedMessage;

        public bool IsShowingFailedMessage
        {
            get { return _isShowingFailedMessage; }
            set { Set(ref _isShowingFailedMessage, value); }
        }

        public void Initialize(WebView webView)
        {
            _webView = webView;
        }

        public void OnNavigationCompleted(WebViewControlNavigationCompletedEventArgs e)
        {
            IsShowingFailedMessage = !e.IsSuccess;
        }
    }
}
