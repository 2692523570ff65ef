/*
 * Page code-behind that only loads its XAML and binds the injected SettingsViewModel.
 */
using VELNOLOR.ViewModels;
using System.Windows.Controls;

namespace VELNOLOR.Views
{
    public partial class SettingsPage : Page
    {
       
        public SettingsPage(SettingsViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }

    }
}
