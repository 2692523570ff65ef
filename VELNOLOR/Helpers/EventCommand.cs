using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace VELNOLOR.Helpers
{
    /// <summary>
    /// Runs a view model command when an element raises an event, with the element as the
    /// command parameter (the report views hand their tab control or date picker over this way).
    /// SelectionChanged runs on a tab change of the element or of a tab control inside it (the
    /// graph's tabs refresh through the report page's command); row selections inside do not run
    /// it, and handlers that mark the event handled first stop it.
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

        private static readonly RoutedEventHandler SelectionChangedHandler = (sender, e) =>
        {
            if (e.OriginalSource is TabControl)
                Run(GetSelectionChanged((DependencyObject)sender), sender);
        };

        private static void OnSelectionChangedSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                element.RemoveHandler(Selector.SelectionChangedEvent, SelectionChangedHandler);
                element.AddHandler(Selector.SelectionChangedEvent, SelectionChangedHandler);
            }
        }

        private static void OnLoadedSet(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element)
            {
                element.Loaded -= OnLoaded;
                element.Loaded += OnLoaded;
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            Run(GetLoaded((DependencyObject)sender), sender);
        }

        private static void Run(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
