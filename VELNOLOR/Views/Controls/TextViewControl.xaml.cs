/*
 * Shows text reports in three list views, one per tab, and keeps their selection and scroll
 * position in step with a TextReportViewModel. When the DataContext becomes such a view model, the
 * control gives it a callback that scrolls the active tab's list to the record with a given
 * timestamp and selects that record. In the other direction, scroll-bar movement is passed to the
 * view model as an integer position, and a double-click asks it to show the current configuration.
 * The selection and load handlers keep the selected row in view.
 */
using VELNOLOR.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VELNOLOR.Views.Controls
{
    /// <summary>
    /// Interaction logic for TextViewControl.xaml
    /// </summary>
    public partial class TextViewControl : UserControl
    {
        public TextViewControl()
        {
            InitializeComponent();
            this.DataContextChanged += TextViewControl_DataContextChanged;
        }

        private void TextViewControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = this.DataContext as TextReportViewModel;
            if (viewModel != null)
            {
                // The view model calls this delegate with a timestamp; assigning it replaces any
                // delegate the view model held before.
                viewModel.SyncTextReportToDate = this.ScrollToView;
            }
        }

        private void ScrollToView(DateTime dateTime)
        {
            // Only the list on the selected tab is searched; an index matching none of the three
            // enum values does nothing.
            if (this.TextViewReportTypeTab.SelectedIndex == (int)TextViewTabsEnum.SensorsAndEvents)
            {
                // An ItemsSource that is not an ObservableCollection<TextViewData> gives null, and
                // the method then does nothing.
                var items = SensorAndEventsListView.ItemsSource as System.Collections.ObjectModel.ObservableCollection<TextViewData>;
                if (null != items && items.Count > 0)
                {
                    // The match is exact: DateTime.CompareTo compares ticks, so a record one tick
                    // away is not found, and the first of several equal timestamps wins.
                    var selectedItem = items.ToList().FirstOrDefault(x => x.RecordDateTime.CompareTo(dateTime) == 0);
                    if (null != selectedItem)
                    {
                        SensorAndEventsListView.ScrollIntoView(selectedItem);
                        this.SensorAndEventsListView.SelectedItem = selectedItem;
                    }
                }
            }
            else if (this.TextViewReportTypeTab.SelectedIndex == (int)TextViewTabsEnum.EventsData)
            {
                // Same lookup as above, against the events-only list.
                var items = this.EventsListView.ItemsSource as System.Collections.ObjectModel.ObservableCollection<TextViewData>;
                if (null != items && items.Count > 0)
                {
                    var selectedItem = items.ToList().FirstOrDefault(x => x.RecordDateTime.CompareTo(dateTime) == 0);
                    if (null != selectedItem)
                    {
                        this.EventsListView.ScrollIntoView(selectedItem);
                        this.EventsListView.SelectedItem = selectedItem;
                    }
                }
            }
            else if (this.TextViewReportTypeTab.SelectedIndex == (int)TextViewTabsEnum.SensorsData)
            {
                // Same lookup again, against the sensors-only list.
                var items = this.SensorListView.ItemsSource as System.Collections.ObjectModel.ObservableCollection<TextViewData>;
                if (null != items && items.Count > 0)
                {
                    var selectedItem = items.ToList().FirstOrDefault(x => x.RecordDateTime.CompareTo(dateTime) == 0);
                    if (null != selectedItem)
                    {
                        this.SensorListView.ScrollIntoView(selectedItem);
                        this.SensorListView.SelectedItem = selectedItem;
                    }
                }
            }
        }

        /// <summary>
        /// Listview selection change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView localListview = sender as ListView;

            if (localListview != null && localListview.SelectedItem != null)
            {
                localListview.ScrollIntoView(localListview.SelectedItem);
            }

            // Marking the event handled stops it bubbling to ancestor elements, where an enclosing
            // selector would otherwise receive it as its own SelectionChanged.
            e.Handled = true;
        }

        /// <summary>
        /// DataGrid SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DataGrid localDatagrid = sender as DataGrid;

            // Unlike the list view handler, this one leaves the event unhandled, so it keeps
            // bubbling to ancestors.
            if (localDatagrid != null && localDatagrid.SelectedItem != null)
            {
                localDatagrid.ScrollIntoView(localDatagrid.SelectedItem);
            }
        }

        /// <summary>
        /// ScrollBar Scroll
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollBar_Scroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            TextReportViewModel viewModel = this.DataContext as TextReportViewModel;
            if (viewModel != null)
            {
                // NewValue is a double and the cast truncates toward zero, so 12.7 is sent as 12.
                viewModel.ScrollChanged((int)e.NewValue);
            }
            // Marking it handled keeps the scroll event from reaching ancestor handlers.
            e.Handled = true;
        }

        /// <summary>
        /// User control Loaded event.
        /// Scroll to last selected item when page is visited
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextViewControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the active tab's list is scrolled, and only if it already holds a selection;
            // the selection itself is not changed.
            if (this.TextViewReportTypeTab.SelectedIndex == (int)TextViewTabsEnum.SensorsAndEvents && SensorAndEventsListView.SelectedItem != null)
            {
                SensorAndEventsListView.ScrollIntoView(SensorAndEventsListView.SelectedItem);
            }
            else if (this.TextViewReportTypeTab.SelectedIndex == (int)TextViewTabsEnum.EventsData && EventsListView.SelectedItem != null)
            {
                EventsListView.ScrollIntoView(EventsListView.SelectedItem);
            }
            else if (this.TextViewReportTypeTab.SelectedIndex == (int)TextViewTabsEnum.SensorsData && SensorListView.SelectedItem != null)
            {
                SensorListView.ScrollIntoView(SensorListView.SelectedItem);
            }
        }

        private void ListView_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            TextReportViewModel viewModel = this.DataContext as TextReportViewModel;
            if (viewModel != null)
            {
                // If the view model has no ShowCurrentConfiguration delegate set, the double-click
                // does nothing.
                viewModel.ShowCurrentConfiguration?.Invoke();
            }
        }
    }
}
