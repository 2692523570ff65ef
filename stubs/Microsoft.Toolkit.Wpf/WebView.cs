// Stand-in for Microsoft.Toolkit.Wpf.UI.Controls.WebView and its
// Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT.WebViewControlNavigationCompletedEventArgs
// (Windows Community Toolkit): a control that shows Source in WPF's own WebBrowser and raises
// NavigationCompleted when a page has loaded.
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;

namespace Microsoft.Toolkit.Wpf.UI.Controls
{
    public class WebView : ContentControl
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(Uri), typeof(WebView),
            new PropertyMetadata(null, (d, e) => ((WebView)d).Navigate((Uri)e.NewValue)));

        private readonly WebBrowser _browser = new WebBrowser();

        public WebView()
        {
            Content = _browser;
            _browser.Loaded += (s, e) => Navigate(Source);
            _browser.LoadCompleted += (s, e) =>
                NavigationCompleted?.Invoke(this, new WebViewControlNavigationCompletedEventArgs(e.Uri));
        }

        public Uri Source
        {
            get => (Uri)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public event EventHandler<WebViewControlNavigationCompletedEventArgs> NavigationCompleted;

        private void Navigate(Uri uri)
        {
            // The browser can navigate once it is on screen; Loaded navigates to Source then.
            if (uri != null && _browser.IsLoaded)
            {
                _browser.Navigate(uri);
            }
        }
    }
}

namespace Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT
{
    public sealed class WebViewControlNavigationCompletedEventArgs : EventArgs
    {
        internal WebViewControlNavigationCompletedEventArgs(Uri uri)
        {
            Uri = uri;
        }

        /// <summary>The address of the page that finished loading.</summary>
        public Uri Uri { get; }
    }
}
