/*
 * Code-behind for the reports page. It keeps the injected view model for its handlers and removes
 * the Back/Forward key gestures. It also handles events for searching, the report-type tabs,
 * auto-scale and the time scale.
 */
using VELNOLOR.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace VELNOLOR.Views
{
    /// <summary>
    /// Interaction logic for ReportsPage.xaml
    /// </summary>
    public partial class ReportsPage : Page
    {               
        private ReportsViewModel mViewModel;
        public ReportsPage(ReportsViewModel viewModel)
        {
            InitializeComponent();
            mViewModel = viewModel;
            this.DataContext = viewModel;
            // NavigationCommands are static, so clearing the gestures affects the whole
            // application, not only this page.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            NavigationCommands.BrowseForward.InputGestures.Clear();
        }


        private void SearchEvents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Selections made while the drop-down is closed leave the search index alone.
                if (comboBox.IsDropDownOpen)
                    mViewModel.TextReportViewModelObj.ClearSearchIndex();
            }
        }

        private void ReportType_TabSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!mViewModel.IsReportOpened)
            {
                TabControl tab = sender as TabControl;
                if (tab != null)
                {
                    // Until a report is opened, the event stops bubbling and the tab control snaps
                    // back to its first tab.
                    e.Handled = true;
                    tab.SelectedIndex = 0;
                }
            }
        }

        private void AutoScale_IsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is bool isOpen && isOpen)
                mViewModel.GetCurrentValuesOfAutoScale();
        }

      

        private void HoursValue_GotFocus(object sender, RoutedEventArgs e)
        {
            // The selected entry depends on the item order of TimeScale in the XAML.
            TimeScale.SelectedIndex = 5;
        }
    }
}
