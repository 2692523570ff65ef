/*
 * Code-behind for the controller setup page: it binds the view model, keeps the log box scrolled
 * to its newest line, and flags the model number and serial numbers as changed only when the user
 * edits them. When the page unloads, it clears four CAN driver notification callbacks.
 */
using System.Windows.Controls;
using VELNOLOR.ViewModels;
using Renritia.CANManager;

namespace VELNOLOR.Views
{
    public partial class VELNOLORControllerSetupPage : Page
    {
        /// <summary>
        /// Kept so the event handlers can set the view model's change flags.
        /// </summary>
        VELNOLORControllerSetupViewModel mViewModel;
        public VELNOLORControllerSetupPage(VELNOLORControllerSetupViewModel viewModel)
        {
            InitializeComponent();
            mViewModel = viewModel;
            DataContext = viewModel;
            Unloaded += VELNOLORControllerSetupPage_Unloaded;
        }

        private void VELNOLORControllerSetupPage_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unlike the data-download page, NotifyOutputMessage is cleared here as well.
            CANDriver.GetCurrentInstance().NotifySize = null;
            CANDriver.GetCurrentInstance().NotifyUpgradeProgress = null;
            CANDriver.GetCurrentInstance().NotifyUpgradeComplete = null;
            CANDriver.GetCurrentInstance().NotifyOutputMessage = null;
        }

        private void txtLog_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Moving the caret and scrolling keep the most recently appended log text in view.
            txtLog.CaretIndex = txtLog.Text.Length;
            txtLog.ScrollToEnd();
        }

        private void ModelNumber_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Selection changes while the drop-down is closed come from binding or code, so
                // only changes made with the list open count as user edits.
                if (comboBox.IsDropDownOpen)
                {
                    mViewModel.IsModelNumberChanged = true;
                }
            }
        }

        private void UnitSerialNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (txt != null)
            {
                // Text updated by binding arrives without keyboard focus, so only typed edits set
                // the flag; no handler here resets it.
                if (txt.IsKeyboardFocusWithin)
                {
                    mViewModel.IsUnitSerialNumberChanged = true;
                }
            }
        }

        private void TractorSerialNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (txt != null)
            {
                if (txt.IsKeyboardFocusWithin)
                {
                    mViewModel.IsTractorSerialNumberChanged = true;
                }
            }
        }
    }
}
