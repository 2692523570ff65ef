/*
 * Sizes the current-configuration report control once, at construction, to a fixed share of the
 * screen work area.
 */
using Syncfusion.XlsIO;
using System.Windows;
using System.Windows.Controls;

namespace VELNOLOR.Views.Controls
{
    /// <summary>
    /// Interaction logic for ReportCurrentConfiguration.xaml
    /// </summary>
    public partial class ReportCurrentConfiguration : UserControl
    {
        public ReportCurrentConfiguration()
        {
            InitializeComponent();
            // Example: a 1920×1040 work area gives a control 1536 wide and 624 high.
            this.Width = System.Windows.SystemParameters.WorkArea.Width * 0.8;
            this.Height = System.Windows.SystemParameters.WorkArea.Height * 0.6;
        }
    }
}
