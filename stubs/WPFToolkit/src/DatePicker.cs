// Stand-in for the WPF Toolkit's DatePicker (Microsoft.Windows.Controls): keeps SelectedDate and its Text in step and raises the picker's events; draws nothing of its own.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class DatePicker : Control
    {
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register(
            "SelectedDate", typeof(DateTime?), typeof(DatePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedDateChanged));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(DatePicker),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public static readonly DependencyProperty DateTimeStringFormatProperty = DependencyProperty.Register(
            "DateTimeStringFormat", typeof(string), typeof(DatePicker), new FrameworkPropertyMetadata("d", OnDateTimeStringFormatChanged));

        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            "IsDropDownOpen", typeof(bool), typeof(DatePicker),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsDropDownOpenChanged));

        private bool _updatingText;

        public event EventHandler<SelectionChangedEventArgs> SelectedDateChanged;

        public event RoutedEventHandler CalendarOpened;

        public event RoutedEventHandler CalendarClosed;

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>The format the selected date is shown with in Text.</summary>
        public string DateTimeStringFormat
        {
            get { return (string)GetValue(DateTimeStringFormatProperty); }
            set { SetValue(DateTimeStringFormatProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        protected virtual void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            var handler = SelectedDateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCalendarOpened(RoutedEventArgs e)
        {
            var handler = CalendarOpened;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCalendarClosed(RoutedEventArgs e)
        {
            var handler = CalendarClosed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void ShowSelectedDate()
        {
            _updatingText = true;
            try
            {
                var date = SelectedDate;
                Text = date.HasValue ? date.Value.ToString(DateTimeStringFormat, CultureInfo.CurrentCulture) : string.Empty;
            }
            finally
            {
                _updatingText = false;
            }
        }

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DatePicker)d;
            picker.ShowSelectedDate();
            var removed = e.OldValue == null ? new object[0] : new[] { e.OldValue };
            var added = e.NewValue == null ? new object[0] : new[] { e.NewValue };
            picker.OnSelectedDateChanged(new SelectionChangedEventArgs(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removed, added));
        }

        /// <summary>Typed text that reads as a date selects it; empty text clears the selection; other text is left as typed.</summary>
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DatePicker)d;
            if (picker._updatingText)
            {
                return;
            }

            var text = (string)e.NewValue;
            DateTime date;
            if (string.IsNullOrWhiteSpace(text))
            {
                picker.SelectedDate = null;
            }
            else if (DateTime.TryParseExact(text, picker.DateTimeStringFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)
                     || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                picker.SelectedDate = date;
            }
        }

        private static void OnDateTimeStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DatePicker)d).ShowSelectedDate();
        }

        /// <summary>
        /// Only the two events follow this flag here and no calendar appears, whereas the toolkit's
        /// picker shows its calendar in a popup while the drop-down is open.
        /// </summary>
        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DatePicker)d;
            if ((bool)e.NewValue)
            {
                picker.OnCalendarOpened(new RoutedEventArgs());
            }
            else
            {
                picker.OnCalendarClosed(new RoutedEventArgs());
            }
        }
    }
}
