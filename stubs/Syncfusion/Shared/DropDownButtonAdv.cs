// Stand-in for Syncfusion.Windows.Tools.Controls.DropDownButtonAdv (Syncfusion.Tools.WPF): a button
// showing Label that opens its Content in a drop-down; IsDropDownOpenChanged is raised on every
// open and close.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Syncfusion.Windows.Shared;

namespace Syncfusion.Windows.Tools.Controls
{
    /// <summary>
    /// IsDropDownOpen, the toggle button's IsChecked and the popup's IsOpen are chained by two-way
    /// bindings, so changing any one opens or closes all three. A click outside the popup closes it
    /// and raises IsDropDownOpenChanged. Content is shown only when it is a UIElement.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class DropDownButtonAdv : PanelHost
    {
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(nameof(Label), typeof(string), typeof(DropDownButtonAdv),
            new PropertyMetadata(null, (d, e) => ((DropDownButtonAdv)d)._button.Content = e.NewValue));
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(nameof(IsDropDownOpen), typeof(bool), typeof(DropDownButtonAdv),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DropDownButtonAdv)d).IsDropDownOpenChanged?.Invoke(d, e)));
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(DropDownButtonAdv),
            new PropertyMetadata(null, (d, e) => ((DropDownButtonAdv)d)._popupBorder.Child = e.NewValue as UIElement));

        private readonly Grid _root = new Grid();
        private readonly ToggleButton _button = new ToggleButton { Padding = new Thickness(8, 2, 8, 2) };
        private readonly Border _popupBorder = new Border { Background = Brushes.White };

        public DropDownButtonAdv()
        {
            var popup = new Popup { Child = _popupBorder, PlacementTarget = _button, StaysOpen = false };
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = _button, Mode = BindingMode.TwoWay });
            _button.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(IsDropDownOpen)) { Source = this, Mode = BindingMode.TwoWay });
            _root.Children.Add(_button);
            _root.Children.Add(popup);
            Host(_root);
        }

        public event PropertyChangedCallback IsDropDownOpenChanged;

        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public bool IsDropDownOpen { get => (bool)GetValue(IsDropDownOpenProperty); set => SetValue(IsDropDownOpenProperty, value); }
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

    }
}
