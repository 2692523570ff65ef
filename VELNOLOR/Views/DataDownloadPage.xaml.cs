/*
 * Binds the data-download page to its view model and clears the CAN driver's notification
 * callbacks when the page unloads.
 */
using System.Windows.Controls;
using VELNOLOR.ViewModels;
using Renritia.CANManager;

namespace VELNOLOR.Views
{
    public partial class DataDownloadPage : Page
    {
        public DataDownloadPage(DataDownloadViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        private void DataDownloadPage_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Whatever handlers were assigned are dropped, so the driver does not call them after
            // the page is gone.
            CANDriver.GetCurrentInstance().NotifySize = null;
            CANDriver.GetCurrentInstance().NotifyUpgradeProgress = null;
            CANDriver.GetCurrentInstance().NotifyUpgradeComplete = null;
        }
    }
}
