/*
 * A header control that binds to its own view model and counts left clicks on a text block. On the
 * sixth click it inverts Utilities.blnIsEngineeringMode, writes the new value to the INI settings
 * file and shows a notice.
 */
using VELNOLOR.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Renritia.Common;

namespace VELNOLOR.Views.Controls
{
    /// <summary>
    /// Interaction logic for VELNOLORHeaderControl.xaml
    /// </summary>
    public partial class VELNOLORHeaderControl : UserControl
    {
        public VELNOLORHeaderControl()
        {
            InitializeComponent();
            // Each control instance builds its own VELNOLORHeaderViewModel, so header instances do
            // not share bound state.
            this.DataContext = new VELNOLORHeaderViewModel();
        }

        /// <summary>
        /// The count lives per instance in memory and is not saved, so it starts from zero whenever
        /// the control is created.
        /// </summary>
        int counter = 0;
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            counter++;
            // Every sixth click flips the shared engineering-mode flag, saved with the settings,
            // and resets the count. The message tells the user that a restart is needed.
            if (counter >= 6 && Utilities.blnIsEngineeringMode == false)
            {
                counter = 0;
                Utilities.blnIsEngineeringMode = true;
                // The key and value arrays are matched by position: the EngineeringMode key gets
                // "True" here and "False" in the branch below.
                IniFileHandler.SaveIniFile(Utilities.glIniFileObj, false, new[] { IniFileHandler.EngineeringMode }, new[] { bool.TrueString }, null);
                MessageBox.Show("Engineering Mode Enabled.Restart the application to activate the changes.", "WelveVia", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if (counter >= 6 && Utilities.blnIsEngineeringMode == true)
            {
                counter = 0;
                Utilities.blnIsEngineeringMode = false;
                IniFileHandler.SaveIniFile(Utilities.glIniFileObj, false, new[] { IniFileHandler.EngineeringMode }, new[] { bool.FalseString }, null);
                MessageBox.Show("Engineering Mode disabled.Restart the application to activate the changes.", "WelveVia", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
    }
}
