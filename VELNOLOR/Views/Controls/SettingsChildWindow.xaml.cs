/*
 * Hosts the settings view. The SettingsViewModel passed to the constructor becomes DataContext
 * after InitializeComponent, so the XAML bindings resolve against it.
 */
using VELNOLOR.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace VELNOLOR.Views.Controls
{
    /// <summary>
    /// Interaction logic for SettingsControl.xaml
    /// </summary>
    public partial class SettingsChildWindow
    {
        public SettingsChildWindow(SettingsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
