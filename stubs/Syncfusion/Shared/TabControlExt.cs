// Stand-in for Syncfusion.Windows.Tools.Controls.TabControlExt and TabItemExt (Syncfusion.Tools.WPF):
// WPF's own TabControl and TabItem.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Tools.Controls
{
    public class TabControlExt : TabControl
    {
        protected override DependencyObject GetContainerForItemOverride() => new TabItemExt();
    }

    public class TabItemExt : TabItem
    {
    }
}
