/*
 * Dashboard page whose injected view model becomes its DataContext for bindings.
 */
using System.Windows.Controls;

using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class DashboardPage : Page
    {
        public DashboardPage(DashboardViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
