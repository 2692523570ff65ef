using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace VELNOLOR.Helpers
{
    /// <summary>
    /// Runs a view model command when an element raises an event, with the element as the
    /// command parameter (the report views hand their tab control or date picker over this way).
    /// SelectionChanged also sees selection changes bubbling up from inner selectors; handlers
    /// that mark the event handled first stop it.
    /// </summary>
    public static class EventCommand
    {
        public static readonly DependencyProperty SelectionChangedProperty = DependencyProperty.RegisterAttached(
            "SelectionChanged", typeof(ICommand), typeof(EventCommand), new PropertyMetadata(null, OnSelectionChangedSet));

        public static readonly DependencyProperty LoadedProperty = DependencyProperty.RegisterAttached(
            "Loaded", typeof(ICommand), typeof(EventCommand), new PropertyMetadata(null, OnLoadedSet));

        public static ICommand GetSelectionChanged(DependencyObject d) => (ICommand)d.GetValue(SelectionChangedProperty);

        public static void SetSelectionChanged(DependencyObject d, ICommand value) => d.SetValue(SelectionChangedProperty, value);

        public static ICommand GetLoaded(DependencyObject d) => (ICommand)d.GetValue(LoadedProperty);

        public static void SetLoaded(DependencyObject d, ICommand value) => d.SetValue(LoadedProperty, value);

        private static void OnSelectionChangedSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element && e.OldValue == null)
                element.AddHandler(Selector.SelectionChangedEvent, new RoutedEventHandler((sender, args) => Run(GetSelectionChanged(d), sender)));
        }

        private static void OnLoadedSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element && e.OldValue == null)
                element.Loaded += (sender, args) => Run(GetLoaded(d), sender);
        }

        private static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
