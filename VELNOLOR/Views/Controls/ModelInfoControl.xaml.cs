/*
 * WPF user control code-behind; its content is defined in XAML markup.
 */
using System.Windows.Controls;

namespace VELNOLOR.Views.Controls
{
    public partial class ModelInfoControl : UserControl
    {
        public ModelInfoControl()
        {
            // Builds the XAML-defined child elements; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
