/*
 * Code-behind for the Configurations page; it binds the view model and mends combo boxes whose
 * bound value matched no item.
 */
using System.Windows.Controls;
using VELNOLOR.ViewModels;
using System.Collections.Generic;

namespace VELNOLOR.Views
{
    public partial class ConfigurationsPage : Page
    {
        public ConfigurationsPage(ConfigurationsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// When a combo box has a SelectedValue but no SelectedItem, selects the dictionary entry
        /// whose key equals that value; for example, SelectedValue "2" with ItemsSource
        /// {"1":"Low","2":"High"} selects the pair ("2","High"). Setting SelectedItem raises this
        /// event again, but SelectedItem is then non-null, so it does not loop.
        /// </summary>
        private void chkFuncOtherSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as ComboBox;
            if (cb != null)
            {
                if (cb.SelectedItem == null && cb.SelectedValue != null)
                {
                    var keyValue = cb.SelectedValue as string;
                    if (keyValue != null && !string.IsNullOrWhiteSpace(keyValue))
                    {
                        if (cb.ItemsSource is Dictionary<string, string> optionSource)
                        {
                            foreach (var item in optionSource)
                            {
                                if (item.Key == keyValue)
                                {
                                    cb.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
