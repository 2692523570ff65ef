/*
 * Shows the pre-trip view and binds it to the PreTripViewModel passed into its constructor, which
 * becomes DataContext after InitializeComponent.
 */
using VELNOLOR.ViewModels;

namespace VELNOLOR.Views.Controls
{
    /// <summary>
    /// Interaction logic for PreTripControl.xaml
    /// </summary>
    public partial class PreTripControl
    {
        public PreTripControl(PreTripViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
