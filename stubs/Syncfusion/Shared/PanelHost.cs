// Part of the stand-in for the Syncfusion WPF controls (the real library is not served here):
// the element the stand-in controls are built on, showing one panel of plain WPF controls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.Windows.Shared
{
    public abstract class PanelHost : FrameworkElement
    {
        private Panel _hosted;

        /// <summary>Shows the panel as this element's one visual and logical child.</summary>
        protected void Host(Panel panel)
        {
            _hosted = panel;
            AddVisualChild(panel);
            AddLogicalChild(panel);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _hosted;

        protected override System.Collections.IEnumerator LogicalChildren => new[] { _hosted }.GetEnumerator();

        protected override Size MeasureOverride(Size availableSize)
        {
            _hosted.Measure(availableSize);
            return _hosted.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _hosted.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
