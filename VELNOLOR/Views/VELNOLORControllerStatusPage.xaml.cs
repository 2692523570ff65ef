/*
 * Binds the controller status page to its view model, switches the setpoint display to its
 * editable form on a mouse click, and runs the view model's unload command.
 */
using System.Windows.Controls;
using System.Windows.Input;
using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class VELNOLORControllerStatusPage : Page
    {
        public VELNOLORControllerStatusPage(VELNOLORControllerStatusViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
        /// <summary>
        /// Hidden keeps the read-only element's layout space, so the editable one takes its place
        /// without shifting the layout; nothing here switches back.
        /// </summary>
        private void EditSetpoint(object sender, MouseButtonEventArgs e)
        {
            ReadonlySetpoint.Visibility = System.Windows.Visibility.Hidden;
            EditableSetpoint.Visibility = System.Windows.Visibility.Visible;
        }

        // The view model's UnloadCommand ends its polling loop when the page unloads.
        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
            => (DataContext as VELNOLORControllerStatusViewModel)?.UnloadCommand.Execute(null);
    }
}
