// Stand-in for MahApps.Metro.Controls.HamburgerMenu (MahApps.Metro): a pane with the menu items and,
// below them, the options items; the Content (the page frame) fills the rest. Clicking an entry
// selects it, raises ItemInvoked and runs ItemCommand or OptionsItemCommand. Look: Themes/Generic.xaml.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Only these properties exist in this stub; MahApps' HamburgerMenu also has SelectedIndex,
    /// SelectedOptionsIndex, DisplayMode and OpenPaneLength, among others.
    /// </summary>
    [TemplatePart(Name = ItemsPartName, Type = typeof(ListBox))]
    [TemplatePart(Name = OptionsPartName, Type = typeof(ListBox))]
    public class HamburgerMenu : ContentControl
    {
        private const string ItemsPartName = "PART_ButtonsListView";
        private const string OptionsPartName = "PART_OptionsListView";

        public static readonly DependencyProperty ItemsSourceProperty = Register<IEnumerable>(nameof(ItemsSource));
        public static readonly DependencyProperty OptionsItemsSourceProperty = Register<IEnumerable>(nameof(OptionsItemsSource));
        public static readonly DependencyProperty SelectedItemProperty = Register<object>(nameof(SelectedItem), twoWay: true);
        public static readonly DependencyProperty SelectedOptionsItemProperty = Register<object>(nameof(SelectedOptionsItem), twoWay: true);
        public static readonly DependencyProperty ItemTemplateProperty = Register<DataTemplate>(nameof(ItemTemplate));
        public static readonly DependencyProperty OptionsItemTemplateProperty = Register<DataTemplate>(nameof(OptionsItemTemplate));
        public static readonly DependencyProperty ItemTemplateSelectorProperty = Register<DataTemplateSelector>(nameof(ItemTemplateSelector));
        public static readonly DependencyProperty OptionsItemTemplateSelectorProperty = Register<DataTemplateSelector>(nameof(OptionsItemTemplateSelector));
        public static readonly DependencyProperty ItemCommandProperty = Register<ICommand>(nameof(ItemCommand));
        public static readonly DependencyProperty OptionsItemCommandProperty = Register<ICommand>(nameof(OptionsItemCommand));
        public static readonly DependencyProperty IsPaneOpenProperty = Register<bool>(nameof(IsPaneOpen), twoWay: true);

        private ListBox _itemsList;
        private ListBox _optionsList;

        static HamburgerMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HamburgerMenu), new FrameworkPropertyMetadata(typeof(HamburgerMenu)));
        }

        private static DependencyProperty Register<T>(string name, bool twoWay = false)
            => DependencyProperty.Register(name, typeof(T), typeof(HamburgerMenu), new FrameworkPropertyMetadata(default(T),
                twoWay ? FrameworkPropertyMetadataOptions.BindsTwoWayByDefault : FrameworkPropertyMetadataOptions.None));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public IEnumerable OptionsItemsSource { get => (IEnumerable)GetValue(OptionsItemsSourceProperty); set => SetValue(OptionsItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public object SelectedOptionsItem { get => GetValue(SelectedOptionsItemProperty); set => SetValue(SelectedOptionsItemProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate OptionsItemTemplate { get => (DataTemplate)GetValue(OptionsItemTemplateProperty); set => SetValue(OptionsItemTemplateProperty, value); }
        public DataTemplateSelector ItemTemplateSelector { get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); set => SetValue(ItemTemplateSelectorProperty, value); }
        public DataTemplateSelector OptionsItemTemplateSelector { get => (DataTemplateSelector)GetValue(OptionsItemTemplateSelectorProperty); set => SetValue(OptionsItemTemplateSelectorProperty, value); }
        public ICommand ItemCommand { get => (ICommand)GetValue(ItemCommandProperty); set => SetValue(ItemCommandProperty, value); }
        public ICommand OptionsItemCommand { get => (ICommand)GetValue(OptionsItemCommandProperty); set => SetValue(OptionsItemCommandProperty, value); }

        /// <summary>Open: the pane shows the labels; closed: only the narrow icon column.</summary>
        public bool IsPaneOpen { get => (bool)GetValue(IsPaneOpenProperty); set => SetValue(IsPaneOpenProperty, value); }

        /// <summary>
        /// ItemInvoked is the only click event this stub raises; MahApps' HamburgerMenu also raises
        /// ItemClick or OptionsItemClick.
        /// </summary>
        public event EventHandler<HamburgerMenuItemInvokedEventArgs> ItemInvoked;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _itemsList?.RemoveHandler(MouseLeftButtonUpEvent, (MouseButtonEventHandler)OnListClicked);
            _optionsList?.RemoveHandler(MouseLeftButtonUpEvent, (MouseButtonEventHandler)OnListClicked);
            _itemsList = GetTemplateChild(ItemsPartName) as ListBox;
            _optionsList = GetTemplateChild(OptionsPartName) as ListBox;
            _itemsList?.AddHandler(MouseLeftButtonUpEvent, (MouseButtonEventHandler)OnListClicked, true);
            _optionsList?.AddHandler(MouseLeftButtonUpEvent, (MouseButtonEventHandler)OnListClicked, true);
        }

        private void OnListClicked(object sender, MouseButtonEventArgs e)
        {
            var list = (ListBox)sender;
            if (!(ItemsControl.ContainerFromElement(list, (DependencyObject)e.OriginalSource) is ListBoxItem container) || !container.IsEnabled)
            {
                return;
            }
            object item = list.ItemContainerGenerator.ItemFromContainer(container);
            bool isOptions = list == _optionsList;

            // One entry is selected at a time, in either list.
            SetCurrentValue(isOptions ? SelectedOptionsItemProperty : SelectedItemProperty, item);
            SetCurrentValue(isOptions ? SelectedItemProperty : SelectedOptionsItemProperty, null);

            ItemInvoked?.Invoke(this, new HamburgerMenuItemInvokedEventArgs(item, isOptions));
            ICommand command = isOptions ? OptionsItemCommand : ItemCommand;
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }
    }

    public class HamburgerMenuItemInvokedEventArgs : EventArgs
    {
        public HamburgerMenuItemInvokedEventArgs(object invokedItem, bool isItemOptions)
        {
            InvokedItem = invokedItem;
            IsItemOptions = isItemOptions;
        }

        public object InvokedItem { get; }

        public bool IsItemOptions { get; }
    }
}
