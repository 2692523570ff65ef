using System.Windows;
using System.Windows.Controls;

namespace VELNOLOR.SimpleChildWindow
{
    /// <summary>
    /// Content shown over the shell by ChildWindowManager: a title and, when modal, the owner
    /// window is disabled while it is open.
    /// </summary>
    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(ChildWindow), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsModalProperty =
            DependencyProperty.Register(nameof(IsModal), typeof(bool), typeof(ChildWindow), new PropertyMetadata(true));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool IsModal
        {
            get => (bool)GetValue(IsModalProperty);
            set => SetValue(IsModalProperty, value);
        }
    }
}
