/*
 * View model for the pre-trip child window, which the controller status screen shows modally; its
 * one action is a lazily created cancel command.
 */
using VELNOLOR.Helpers;
using VELNOLOR.Properties;
using VELNOLOR.SimpleChildWindow;
using System.Windows.Input;

namespace VELNOLOR.ViewModels
{
    public class PreTripViewModel : _VELNOLORBaseViewModel
    {
        private ICommand _cancelCommand;

        public PreTripViewModel()
            : base("Pre Trip")
        {
        }

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(OnCancelCommandInvoked));
            }
        }

        private void OnCancelCommandInvoked()
        {
            // The close task is discarded, so the command returns without waiting for the window
            // to finish closing.
            _ = ChildWindowManager.CloseChildWindowAsync();
        }
    }
}
