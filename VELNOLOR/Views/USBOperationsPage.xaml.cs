/*
 * Page that binds to its view model and calls into it on Loaded, Unloaded and changes to the
 * USB-type selection.
 */
using System.Windows;
using System.Windows.Controls;

using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class USBOperationsPage : Page
    {
        USBOperationsViewModel mViewModel;
        public USBOperationsPage(USBOperationsViewModel viewModel)
        {
            InitializeComponent();

            this.mViewModel = viewModel;
            DataContext = viewModel;
            // With these handlers, OnPageLoaded and OnPageUnloaded run on each Loaded and Unloaded
            // event, and these events may fire more than once.
            Loaded += USBOperationsPage_Loaded;
            Unloaded += USBOperationsPage_Unloaded;
        }

        private void USBOperationsPage_Unloaded(object sender, RoutedEventArgs e)
        {
            mViewModel.OnPageUnloaded();
        }

        private void USBOperationsPage_Loaded(object sender, RoutedEventArgs e)
        {
            mViewModel.OnPageLoaded();
        }

        private void USBType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            // Only selections made while the drop-down is open reach the view model, so changes
            // made by bindings or code with the list closed are ignored.
            if (comboBox != null && comboBox.IsDropDownOpen)
            {
                mViewModel.OnUSBTypeChange();
            }
        }
    }
}
