/*
 * Extends the toolkit DateTimePicker so that its Value is built from a calendar date plus separate
 * Hour and Minute values. Picking a date in the template's PART_Calendar, or changing Hour,
 * rebuilds Value from the date part, the hour of Hour and the minute of Minute. A calendar pick
 * also copies the result into Time. The Time and Minute change callbacks are empty, so a Minute
 * change reaches Value only on the next Hour change or calendar pick.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Xceed.Wpf.Toolkit;

    [TemplatePart(Name = "PART_Calendar", Type = typeof(Calendar))]
    public class DateTimePickerEx : DateTimePicker
    {
        /// <summary>
        /// Held so that OnApplyTemplate can unhook the handler from the previous template's
        /// calendar.
        /// </summary>
        private Calendar _calendar;

        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime?), typeof(DateTimePickerEx), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTimeChanged));
        public static readonly DependencyProperty HourProperty = DependencyProperty.Register("Hour", typeof(DateTime?), typeof(DateTimePickerEx), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnHourChanged));
        public static readonly DependencyProperty MinuteProperty = DependencyProperty.Register("Minute", typeof(DateTime?), typeof(DateTimePickerEx), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnMiniChanged));

        public DateTime? Time
        {
            get
            {
                return (DateTime?)GetValue(TimeProperty);
            }
            set
            {
                this.SetValue(TimeProperty, value);
            }
        }

        private static void OnTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public DateTime? Hour
        {
            get
            {
                return (DateTime?)this.GetValue(HourProperty);
            }

            set
            {
                this.SetValue(HourProperty, value);
            }
        }

        /// <summary>
        /// Does nothing while Value holds no date.
        /// </summary>
        private static void OnHourChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTime dt = new DateTime();
            if ((d as DateTimePickerEx).Value == null)
            {
                return;
            }
            dt = (d as DateTimePickerEx).Value.Value.Date;

            // Seconds are reset to zero. Example: Value at 08:15, Hour holding 14:00 and Minute
            // holding 09:45 give 14:45 on the same day; with Minute null, the result is the same
            // day at 00:00.
            if ((d as DateTimePickerEx).Hour != null)
            {
                if ((d as DateTimePickerEx).Minute != null)
                {
                    dt = new DateTime(dt.Year, dt.Month, dt.Day, (d as DateTimePickerEx).Hour.Value.Hour, (d as DateTimePickerEx).Minute.Value.Minute, 00);
                }
            }
            (d as DateTimePickerEx).Value = dt;
        }

        public DateTime? Minute
        {
            get
            {
                return (DateTime?)this.GetValue(MinuteProperty);
            }

            set
            {
                this.SetValue(MinuteProperty, value);
            }
        }

        private static void OnMiniChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        static DateTimePickerEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DateTimePickerEx), new FrameworkPropertyMetadata(typeof(DateTimePickerEx)));
        }       

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Unhooking first keeps a re-applied template from leaving the old calendar wired to
            // this control.
            if (_calendar != null)
            {
                _calendar.SelectedDatesChanged -= Calendar_SelectedDatesChanged;
            }
            _calendar = this.GetTemplateChild("PART_Calendar") as Calendar;


            if ((_calendar != null))
            {
                _calendar.SelectedDatesChanged += Calendar_SelectedDatesChanged;

                // The calendar's selection mirrors Value; when there is no Value, its display
                // falls back to the current date.
                _calendar.SelectedDate = this.Value ?? null;
                _calendar.DisplayDate = this.Value ?? DateTime.Now;
            }
        }

        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly selected date is used; a change that only removes dates is
            // ignored.
            if (e.AddedItems.Count > 0)
            {
                DateTime? dt = (DateTime?)e.AddedItems[0];

                if (Hour != null)
                {
                    if (Minute != null)
                    {                         
                        if (dt != null)
                        {
                            if (dt != null)
                            {
                                // This is the same merge as OnHourChanged; without both Hour and
                                // Minute, the picked date keeps the time the calendar gave it.
                                dt = new DateTime(dt.Value.Year, dt.Value.Month, dt.Value.Day, Hour.Value.Hour, Minute.Value.Minute, 00);
                            }
                        }
                    }
                }

                // Value is written only when it differs, which avoids a change notification for
                // the same moment.
                if (!object.Equals(dt, this.Value))
                {
                    this.Value = dt;
                }
                // Time is set on every pick, even when Value did not change.
                Time = this.Value;
            }
        }
    }
}
