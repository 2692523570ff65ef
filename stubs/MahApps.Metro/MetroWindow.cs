// Stand-in for MahApps.Metro.Controls.MetroWindow (MahApps.Metro): a WPF Window whose
// ShowMinButton adds or removes the minimize box of the window frame.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty ShowMinButtonProperty = DependencyProperty.Register(
            nameof(ShowMinButton), typeof(bool), typeof(MetroWindow),
            new PropertyMetadata(true, (d, e) => ((MetroWindow)d).ApplyMinButton()));

        private const int GWL_STYLE = -16;
        private const int WS_MINIMIZEBOX = 0x00020000;

        public MetroWindow()
        {
            SourceInitialized += (s, e) => ApplyMinButton();
        }

        public bool ShowMinButton
        {
            get => (bool)GetValue(ShowMinButtonProperty);
            set => SetValue(ShowMinButtonProperty, value);
        }

        /// <summary>
        /// Sets the minimize box of the native window frame, unlike MahApps' MetroWindow, which
        /// shows or hides the minimize button among the window buttons it draws itself.
        /// </summary>
        private void ApplyMinButton()
        {
            IntPtr handle = new WindowInteropHelper(this).Handle;
            if (handle == IntPtr.Zero)
            {
                return; // applied again once the window has its handle
            }
            int style = GetWindowLong(handle, GWL_STYLE);
            style = ShowMinButton ? style | WS_MINIMIZEBOX : style & ~WS_MINIMIZEBOX;
            SetWindowLong(handle, GWL_STYLE, style);
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
