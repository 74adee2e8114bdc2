/*
 * Extends the toolkit date picker so that one SelectedDate holds both a day and a time of day.
 * Hour and Minute keep separate DateTime values, and their hour and minute parts are folded into
 * SelectedDate whenever the date changes. The _isSettingText flag stops that write from feeding
 * back into itself. The constructor wires the events, OnApplyTemplate ties the template text box's
 * read-only state to IsTextReadOnly, and mouse-wheel input is swallowed while the calendar is
 * open.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Microsoft.Windows.Controls.Primitives;

    [TemplatePart(Name = ElementTextBox, Type = typeof(DatePickerTextBox))]
    [TemplatePart(Name = ElementButton, Type = typeof(Button))]
    public class DatePickerEx : Microsoft.Windows.Controls.DatePicker
    {
        public static readonly DependencyProperty IsTextReadOnlyProperty = DependencyProperty.Register("IsTextReadOnly", typeof(bool), typeof(DatePickerEx), new UIPropertyMetadata(false));
        /// <summary>
        /// Any change to EnableTimeMode goes through EnableTimeModePropertyChanged, which switches
        /// DateTimeStringFormat to the pattern with hours and minutes.
        /// </summary>
        public static readonly DependencyProperty EnableTimeModeProperty = DependencyProperty.Register("EnableTimeMode", typeof(bool), typeof(DatePickerEx), new UIPropertyMetadata(false, EnableTimeModePropertyChanged));
        /// <summary>
        /// AppendDateTime reads only the Hour component of this value; its date and minute parts
        /// are ignored.
        /// </summary>
        public static readonly DependencyProperty HourProperty = DependencyProperty.Register("Hour", typeof(DateTime?), typeof(DatePickerEx), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// AppendDateTime reads only the Minute component of this value.
        /// </summary>
        public static readonly DependencyProperty MinuteProperty = DependencyProperty.Register("Minute", typeof(DateTime?), typeof(DatePickerEx), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IsDisplaySignTextProperty = DependencyProperty.Register("IsDisplaySignText", typeof(bool), typeof(DatePickerEx), new UIPropertyMetadata(true));
        public static readonly DependencyProperty IsDisplayTextModeProperty = DependencyProperty.Register("IsDisplayTextMode", typeof(bool), typeof(DatePickerEx), new UIPropertyMetadata(false));
        private const string ElementTextBox = "PART_TextBox";
        private const string ElementButton = "PART_Button";
        /// <summary>
        /// Raised only around the SelectedDate write in AppendDateTime, so the SelectedDateChanged
        /// that write raises returns at once instead of recursing.
        /// </summary>
        private bool _isSettingText;
        private DatePickerTextBox _textBox;
        private System.Windows.Controls.Primitives.ButtonBase _dropDownButton;

        public bool IsTextReadOnly
        {
            get
            {
                return (bool)GetValue(IsTextReadOnlyProperty);
            }
            set
            {
                this.SetValue(IsTextReadOnlyProperty, value);
            }
        }

        public bool EnableTimeMode
        {
            get
            {
                return (bool)GetValue(EnableTimeModeProperty);
            }
            set
            {
                this.SetValue(EnableTimeModeProperty, value);
            }
        }

        /// <summary>
        /// Runs whether the new value is true or false, and the format it sets replaces the
        /// date-only one set by the constructor.
        /// </summary>
        private static void EnableTimeModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DatePickerEx).DateTimeStringFormat = "yyyy-MM-dd HH:mm";
        }

        public DateTime? Hour
        {
            get
            {
                return (DateTime?)GetValue(HourProperty);
            }
            set
            {
                this.SetValue(HourProperty, value);
            }
        }

        public DateTime? Minute
        {
            get
            {
                return (DateTime?)GetValue(MinuteProperty);
            }
            set
            {
                this.SetValue(MinuteProperty, value);
            }
        }

        public bool IsDisplaySignText
        {
            get
            {
                return (bool)GetValue(IsDisplaySignTextProperty);
            }
            set
            {
                this.SetValue(IsDisplaySignTextProperty, value);
            }
        }

        public bool IsDisplayTextMode
        {
            get
            {
                return (bool)GetValue(IsDisplayTextModeProperty);
            }
            set
            {
                this.SetValue(IsDisplayTextModeProperty, value);
            }
        }

        public DatePickerEx()
        {
            // Both time parts start at the current time, so a date picked before either is set
            // gets the present hour and minute.
            this.Hour = this.Minute = DateTime.Now;
            this.DateTimeStringFormat = "yyyy-MM-dd";
            // Every date change, whether from the calendar or the text box, gets the chosen hour
            // and minute folded in.
            this.SelectedDateChanged += (_, __) =>
                {
                    this.AppendDateTime();
                };
            // Closing the calendar with no date selected resets Hour and Minute to the current
            // time through AppendDateTime's empty-date branch.
            this.CalendarClosed += (_, __) =>
                {
                    if (!this.SelectedDate.HasValue)
                    {
                        this.AppendDateTime();
                    }
                };
            // The wheel handler is attached only while the calendar is open, through the two
            // handlers below.
            this.CalendarOpened += DatePickerEx_CalendarOpened;
            this.CalendarClosed += DatePickerEx_CalendarClosed;
        }

        public override void OnApplyTemplate()
        {
            // Fields are cleared before base.OnApplyTemplate, so a re-applied template that lacks
            // a part ends with null rather than a reference into the old template.
            this._textBox = null;
            this._dropDownButton = null;
            base.OnApplyTemplate();
            this._textBox = base.GetTemplateChild("PART_TextBox") as DatePickerTextBox;
            this._dropDownButton = base.GetTemplateChild("PART_Button") as Button;
            if (this._textBox != null)
            {
                // The binding uses this control as its Source, so the text box's IsReadOnly keeps
                // following IsTextReadOnly after later changes.
                Binding binding = new Binding() { Source = this, Path = new PropertyPath(IsTextReadOnlyProperty) };
                _textBox.SetBinding(DatePickerTextBox.IsReadOnlyProperty, binding);
            }
        }

        private void DatePickerEx_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Removing a new delegate with the same target and method detaches the one added on
            // open, so repeated open and close cycles do not stack handlers.
            this.PreviewMouseWheel -= new System.Windows.Input.MouseWheelEventHandler(DatePickerEx_PreviewMouseWheel);
        }

        private void DatePickerEx_CalendarOpened(object sender, RoutedEventArgs e)
        {
            this.PreviewMouseWheel += new System.Windows.Input.MouseWheelEventHandler(DatePickerEx_PreviewMouseWheel);
        }

        private void DatePickerEx_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // Marking the preview event handled keeps the wheel input from being handled further
            // along its route while the calendar is open.
            e.Handled = true;
        }

        /// <summary>
        /// Merges the time parts into SelectedDate. Example: a selected day at 00:00, Hour holding
        /// 14:05 and Minute holding 09:30 give the same day at 14:30.
        /// </summary>
        private void AppendDateTime()
        {
            if (this._isSettingText)
            {
                return;
            }

            if (!this.SelectedDate.HasValue)
            {
                // With no date there is nothing to merge into, so only the time parts are
                // refreshed.
                this.Minute = this.Hour = DateTime.Now;
            }
            else
            {
                // Taking .Date drops any time already on SelectedDate, so repeated calls replace
                // the time rather than add to it.
                DateTime dt = this.SelectedDate.Value.Date;

                if (!this.Hour.HasValue)
                {
                    this.Hour = DateTime.Now;
                }

                if (!this.Minute.HasValue)
                {
                    this.Minute = DateTime.Now;
                }

                int hour = this.Hour.Value.Hour;
                int minute = this.Minute.Value.Minute;

                // The flag has to be raised before the assignment, because setting SelectedDate
                // raises SelectedDateChanged, which calls back into this method.
                this._isSettingText = true;
                this.SelectedDate = dt.AddHours(hour).AddMinutes(minute);
                this._isSettingText = false;
            }
        }
    }
}
