// Stand-in for Syncfusion.Windows.Shared.DateTimeEdit (Syncfusion.Shared.WPF): a date box with a
// drop-down Calendar (DateTimeCalender) limited to MinDateTime..MaxDateTime. DateTime is the chosen
// value; picking a day in the calendar, or typing a date, sets it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Syncfusion.Windows.Shared
{
    /// <summary>
    /// Typing a date and picking a day both end in DateTime. Every change of DateTime, whether it
    /// comes from the text, the calendar or a binding, rewrites the text in short date format and
    /// reselects the calendar day. Picking a day keeps the current time of day. A typed date that
    /// does not parse or lies outside the limits is dropped, and the shown value comes back.
    /// </summary>
    public class DateTimeEdit : PanelHost
    {
        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register(nameof(DateTime), typeof(DateTime?), typeof(DateTimeEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimeEdit)d).ShowDateTime()));
        public static readonly DependencyProperty MinDateTimeProperty = DependencyProperty.Register(nameof(MinDateTime), typeof(DateTime), typeof(DateTimeEdit),
            new PropertyMetadata(System.DateTime.MinValue, (d, e) => ((DateTimeEdit)d)._calendar.DisplayDateStart = (DateTime)e.NewValue));
        public static readonly DependencyProperty MaxDateTimeProperty = DependencyProperty.Register(nameof(MaxDateTime), typeof(DateTime), typeof(DateTimeEdit),
            new PropertyMetadata(System.DateTime.MaxValue, (d, e) => ((DateTimeEdit)d)._calendar.DisplayDateEnd = (DateTime)e.NewValue));

        private readonly DockPanel _root = new DockPanel();
        private readonly TextBox _text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };
        private readonly Calendar _calendar = new Calendar();

        public DateTimeEdit()
        {
            var dropDown = new ToggleButton { Content = "\u25BE", Width = 20 };
            var popup = new Popup { Child = new Border { Background = Brushes.White, Child = _calendar }, PlacementTarget = _root, StaysOpen = false };
            popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(ToggleButton.IsChecked)) { Source = dropDown, Mode = BindingMode.TwoWay });
            DockPanel.SetDock(dropDown, Dock.Right);
            _root.Children.Add(dropDown);
            _root.Children.Add(popup);
            _root.Children.Add(_text);
            Host(_root);

            _calendar.SelectedDatesChanged += (s, e) =>
            {
                if (_calendar.SelectedDate is DateTime day)
                {
                    SetCurrentValue(DateTimeProperty, day.Date + (DateTime?.TimeOfDay ?? TimeSpan.Zero));
                    dropDown.IsChecked = false;
                }
            };
            _text.LostFocus += (s, e) => ReadText();
            _text.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    ReadText();
                }
            };
        }

        public DateTime? DateTime { get => (DateTime?)GetValue(DateTimeProperty); set => SetValue(DateTimeProperty, value); }
        public DateTime MinDateTime { get => (DateTime)GetValue(MinDateTimeProperty); set => SetValue(MinDateTimeProperty, value); }
        public DateTime MaxDateTime { get => (DateTime)GetValue(MaxDateTimeProperty); set => SetValue(MaxDateTimeProperty, value); }

        /// <summary>The drop-down calendar (a System.Windows.Controls.Calendar).</summary>
        public Calendar DateTimeCalender => _calendar;

        private void ShowDateTime()
        {
            DateTime? value = DateTime;
            _text.Text = value?.ToString("d") ?? "";
            if (value is DateTime day && day.Date >= MinDateTime.Date && day.Date <= MaxDateTime && !_calendar.BlackoutDates.Contains(day.Date))
            {
                _calendar.SelectedDate = day.Date;
                _calendar.DisplayDate = day.Date;
            }
            else
            {
                // No day of an earlier range stays picked (a blackout over a picked day throws).
                _calendar.SelectedDate = null;
            }
        }

        /// <summary>Takes a typed date inside MinDateTime..MaxDateTime; anything else puts the shown value back.</summary>
        private void ReadText()
        {
            if (System.DateTime.TryParse(_text.Text, out DateTime typed) && typed >= MinDateTime && typed <= MaxDateTime)
            {
                SetCurrentValue(DateTimeProperty, typed);
            }
            ShowDateTime();
        }
    }
}
