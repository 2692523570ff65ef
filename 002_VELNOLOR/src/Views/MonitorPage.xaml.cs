using Microsoft.Extensions.Hosting;

using System.Windows;
using System.Windows.Controls;
using VELNOLOR.ViewModels;
using VELNOLOR.Charts;
using VELNOLOR.Core;
using VELNOLOR.Views.Controls;

namespace VELNOLOR.Views
{
    /// <summary>
    /// Interaction logic for MonitorPage.xaml
    /// </summary>
    public partial class MonitorPage : Page
    {
        /// <summary>
        /// The caller supplies the view model, so the XAML bindings resolve against it.
        /// </summary>
        public MonitorPage(MonitorViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }

      

    }
}
