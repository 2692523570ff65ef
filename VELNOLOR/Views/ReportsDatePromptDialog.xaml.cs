/*
 * Creates its own view model and gives it a close callback that closes the hosting dialog window.
 */
using System.Windows.Controls;

using VELNOLOR.Styles;
using VELNOLOR.ViewModels;

namespace VELNOLOR.Views
{
    public partial class ReportsDatePromptDialog : UserControl
    {
        public ReportsDatePromptDialog()
        {
            InitializeComponent();

            var vm = new ReportsDatePromptViewModel();
            vm.Close = OnClose;
            DataContext = vm;
        }

        private void OnClose()
        {
            // Only a DialogWindow parent is closed; under any other parent the callback does
            // nothing.
            if(Parent is DialogWindow host)
            {
                host.CloseDialog();
            }
        }
    }
}
