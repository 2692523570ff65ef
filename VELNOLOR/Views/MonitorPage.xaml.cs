using Microsoft.Extensions.Hosting;

using System.Windows;
using System.Windows.Controls;
using VELNOLOR.ViewModels;
using VELNOLOR.Core;
using VELNOLOR.Views.Controls;

namespace VELNOLOR.Views
{
    /// <summary>
    /// Interaction logic for MonitorPage.xaml
    /// </summary>
    public partial class MonitorPage : Page
    {
        /// <summary>
        /// The caller supplies the view model, so the XAML bindings resolve against it.
        /// </summary>
        public MonitorPage(MonitorViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }

        // The view model's TabSelectionChangedCommand/UnloadedCommand run with the tab control's
        // own SelectionChanged (not the grids' inside it) and the page's Unloaded.
        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource == sender)
                (DataContext as MonitorViewModel)?.TabSelectionChangedCommand.Execute(null);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
            => (DataContext as MonitorViewModel)?.UnloadedCommand.Execute(null);

      

    }
}
