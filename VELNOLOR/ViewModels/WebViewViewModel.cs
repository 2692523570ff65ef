using System;

using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;
using Microsoft.Toolkit.Wpf.UI.Controls;

using VELNOLOR.Helpers;

namespace VELNOLOR.ViewModels
{
    /// <summary>
    /// WebViewPage's view model: keeps the page's WebView and the address of the page it loaded last.
    /// </summary>
    public class WebViewViewModel : Observable
    {
        private WebView _webView;
        private Uri _source;

        public Uri Source
        {
            get { return _source; }
            set { Set(ref _source, value); }
        }

        public void Initialize(WebView webView)
        {
            _webView = webView;
            Source = webView.Source;
        }

        public void OnNavigationCompleted(WebViewControlNavigationCompletedEventArgs e)
        {
            Source = e.Uri;
        }
    }
}
