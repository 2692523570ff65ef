/*
 * Sizes the control to 80% of the work-area width and 60% of its height, read once at
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELNOLOR.Views.Controls
{
    public partial class AcronymListControl : UserControl
    {
        public AcronymListControl()
        {
            InitializeComponent();
            this.Width = SystemParameters.WorkArea.Width * 0.8;
            this.Height = SystemParameters.WorkArea.Height * 0.6;
        }
    }
}
