/*
 * Main window that binds to the shell view model and forwards its Loaded and Unloaded events to
 * that model's commands. Through IShellWindow it exposes its navigation frame, and lets callers
 * show and close it. It also stores itself in a static slot on a base view model, and it stops
 * arrow keys from reaching the hamburger menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using VELNOLOR.Contracts.Views;
using VELNOLOR.ViewModels;

using MahApps.Metro.Controls;

namespace VELNOLOR.Views
{
    public partial class ShellWindow : MetroWindow, IShellWindow
    {
        public ShellWindow(ShellViewModel viewModel)
        {
            InitializeComponent();
            // The window starts at 1366 by 768, and the resize grip lets the user change that
            // size.
            Width = 1366;
            Height = 768;
            ShowMinButton = true;
            ResizeMode = ResizeMode.CanResizeWithGrip;
            DataContext = viewModel;
            // Stores this window in _VELNOLORBaseViewModel.ShellWindow; a second ShellWindow would
            // replace the stored reference.
            _VELNOLORBaseViewModel.ShellWindow = this;
        }

        public Frame GetNavigationFrame()
            => shellFrame;

        public void ShowWindow()
            => Show();

        public void CloseWindow()
            => Close();

        // The view model's LoadedCommand/UnloadedCommand run with the window's Loaded/Unloaded.
        private void OnLoaded(object sender, RoutedEventArgs e)
            => (DataContext as ShellViewModel)?.LoadedCommand.Execute(null);

        private void OnUnloaded(object sender, RoutedEventArgs e)
            => (DataContext as ShellViewModel)?.UnloadedCommand.Execute(null);

        private void hamburgerMenu_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Eat keyboard events to prevent unintentional deselects
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right)
            {
                // PreviewKeyDown tunnels, so marking the arrow key handled here stops the menu
                // from acting on it; other keys pass through.
                e.Handled = true;
            }
        }
    }
}
