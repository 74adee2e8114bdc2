/*
 * Code-behind for the home screen. Once loaded, it attaches reminder bubbles to the message center
 * and schedule titles. It also drives a calendar reminder through the calendar's Tag: a click on a
 * day puts the date text in Tag and moves CalendarReminderCanvas, while a click anywhere else in
 * the view except ListViewReminder clears Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.Module.Home.Views
{
    public partial class HomeView : UserControl
    {
        public HomeView()
        {
            InitializeComponent();
        }

        private void InitialReminderBubble()
        {
            // Done from the Loaded handler, since the adorner layer is only found once the panel
            // is in a visual tree; both bubbles share the layer of StackPanelHomeViewLeft.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(StackPanelHomeViewLeft);
            ReminderBubbleAdorner reminderBubbleAdorner = new ReminderBubbleAdorner(tbkMessageCenterTitle);
            adornerLayer.Add(reminderBubbleAdorner);
            ReminderBubbleAdorner reminderBubbleAdorner1 = new ReminderBubbleAdorner(tbkScheduleTitle);
            adornerLayer.Add(reminderBubbleAdorner1);
        }

        private void main_Loaded(object sender, RoutedEventArgs e)
        {
            InitialReminderBubble();
        }

        private void HomeCalendar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var calendar = sender as Microsoft.Windows.Controls.Calendar;
            if (calendar == null) return;
            // A captured CalendarItem means the release ended a click inside the calendar's item;
            // any other release clears the reminder.
            if (Mouse.Captured is Microsoft.Windows.Controls.Primitives.CalendarItem)
            {
                var p = Mouse.GetPosition(e.Source as UIElement);
                // Positions the reminder from the pointer height: a click at Y 50 gives a Bottom
                // of 200 - 50 + 20 = 170.
                var bottomValue = 200 - (double)p.Y + 20;
                try
                {
                    DateTime? selectedDate = calendar.GetSelectedDate();
                    if (selectedDate.HasValue)
                    {
                        string date = selectedDate.Value.ToString("yyyy.MM.dd");
                        calendar.Tag = date;
                        CalendarReminderCanvas.SetValue(Canvas.BottomProperty, bottomValue);
                    }
                }
                catch (Exception)
                {
                    // Any failure reading the date hides the reminder rather than leaving a stale
                    // date.
                    calendar.Tag = string.Empty;
                }

                // Releases the capture the calendar item holds, so later clicks reach other
                // elements.
                Mouse.Capture(null);
            }
            else
            {
                calendar.Tag = string.Empty;
            }
        }

        private void HomeViewRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source != null)
            {
                try
                {
                    var fe = e.Source as FrameworkElement;
                    if (fe != null)
                    {
                        string eSourceName = fe.Name;
                        if (eSourceName != "ListViewReminder")
                        {
                            HomeCalendar.Tag = string.Empty;
                        }
                    }
                    else
                    {
                        HomeCalendar.Tag = string.Empty;
                    }
                }
                catch (Exception)
                {
                    HomeCalendar.Tag = string.Empty;
                }
            }
            // Always marks the event handled, so handlers further up the route do not receive it.
            e.Handled = true;
        }
    }
}
