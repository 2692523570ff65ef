/*
 * Hosts the tabular report's Syncfusion data grid, and each time its DataContext changes it hands
 * that grid to a TabularReportViewModel so the view model can reach it directly. It also swaps the
 * grid's stacked-header renderer for one that styles header cells at four fixed column indexes.
 */
using VELNOLOR.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Grid.Cells;
using Syncfusion.UI.Xaml.Grid;

namespace VELNOLOR.Views.Controls
{
    /// <summary>
    /// Interaction logic for TabularViewControl.xaml
    /// </summary>
    public partial class TabularViewControl : UserControl
    {
        public TabularViewControl()
        {
            InitializeComponent();
            // The renderer registered under this key is removed first so the custom one takes its
            // place under the same key.
            this.AAXDataGrid.CellRenderers.Remove("StackedHeader");
            this.AAXDataGrid.CellRenderers.Add("StackedHeader", new GridCustomStackedRenderer());
            // Runs the load handler again on every DataContext change; that handler ignores its
            // event args, so null is passed.
            this.DataContextChanged += (sender, e) => UserControl_Loaded(sender, null);
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid is handed over when the control loads or its DataContext changes, and only
            // when the DataContext is a TabularReportViewModel. Any other DataContext gets nothing.
            if (DataContext is TabularReportViewModel)
                (DataContext as TabularReportViewModel).sfDataGrid = this.AAXDataGrid;
        }
    }

    public class GridCustomStackedRenderer : GridStackedHeaderCellRenderer
    {
        #region Constructor
        public GridCustomStackedRenderer() : base()
        {
        }
        #endregion

        #region Overrides
        public override void OnInitializeEditElement(DataColumnBase dataColumn, GridStackedHeaderCellControl uiElement, object dataContext)
        {
            // Columns 3, 25, 28 and 44 take style1 to style4 from application resources, and other
            // columns keep their style. A missing key or a resource that is not a Style yields
            // null here. The style is set before the base call so base initialization runs with it
            // in place.
            if (dataColumn.ColumnIndex == 3)
                uiElement.Style = Application.Current.Resources["style1"] as Style;
            else if (dataColumn.ColumnIndex == 25)
                uiElement.Style = Application.Current.Resources["style2"] as Style;
            else if (dataColumn.ColumnIndex == 28)
                uiElement.Style = Application.Current.Resources["style3"] as Style;
            else if (dataColumn.ColumnIndex == 44)
                uiElement.Style = Application.Current.Resources["style4"] as Style;

            base.OnInitializeEditElement(dataColumn, uiElement, dataContext);
        }
        #endregion
    }
}
