/*
 * Code-behind for the home view. It stores the calendar's clicked date in the calendar's Tag and
 * opens the phone menu popup. It also holds a background loop that scrolls the system message list
 * one item at a time. All of this works on named XAML controls, keeping its state in the Tag and a
 * local index.
 */
using System;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Quabevo.Core.WPF.Common.Threads;
using System.Threading;
using Quabevo.Core.ViewModelComponent.Special;
using System.Windows.Threading;
using Quabevo.Core.WPF.Infrastructure.Behaviors;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Home.Views
{
    /// <summary>
    /// HomeView.xaml 的交互逻辑
    /// </summary>
    public partial class HomeView
    {
        public HomeView()
        {
            InitializeComponent();
        }

        private void InitialReminderBubble()
        {
           
        }

        private void main_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            InitialReminderBubble();
        }

        /// <summary>
        /// Tag gets the selected date as "yyyy.MM.dd" text only when a release ends a click
        /// captured by a calendar item in Month mode with a date selected. A release elsewhere
        /// clears Tag. Other display modes, or no selection, leave the earlier value.
        /// </summary>
        private void HomeCalendar_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var calendar = sender as Microsoft.Windows.Controls.Calendar;
            if (calendar == null)
            {
                return;
            }
            if (Mouse.Captured is Microsoft.Windows.Controls.Primitives.CalendarItem)
            {
                var firstClkPoint = Mouse.GetPosition(e.Source as IInputElement);
                try
                {
                    var currentDate = calendar.GetSelectedDate();
                    if (currentDate.HasValue && calendar.DisplayMode == Microsoft.Windows.Controls.CalendarMode.Month)
                    {
                        string returnCurrentDate = currentDate.Value.ToString("yyyy.MM.dd");
                        calendar.Tag = returnCurrentDate;
                    }
                }
                catch (Exception)
                {
                    calendar.Tag = string.Empty;
                }
                // Releasing the capture held by the calendar item lets later mouse input reach
                // other controls.
                Mouse.Capture(null);
            }
            else
            {
                calendar.Tag = string.Empty;
            }
        }

        private void HomeViewRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// The phone button opens its menu (扫码登录) below it.
        /// </summary>
        private void btnPhone_Click(object sender, RoutedEventArgs e)
        {
            PhoneMenuPopup.IsOpen = true;
        }

        /// <summary>
        /// Every 10 seconds the loop advances the index and scrolls that item into view on the UI
        /// thread; items A, B, C show as A, B, C, A and so on. An empty list is rechecked every 10
        /// seconds. The wrap to 0 also covers a list that has shrunk.
        /// </summary>
        private void StartSysMessageRolling()
        {
            WpfTask.FactoryStartNew(() =>
            {
                var innerDataIndex = -1;
                while (true)
                {
                    if (SysMessageListView.Items.Count == 0)
                    {
                        Thread.Sleep(10000);
                        continue;
                    }
                    innerDataIndex++;
                    if (innerDataIndex >= SysMessageListView.Items.Count)
                    {
                        innerDataIndex = 0;
                    }
                    var nextItem = SysMessageListView.Items[innerDataIndex];
                    UIThread.Invoke(() => SysMessageListView.ScrollIntoView(nextItem));
                    Thread.Sleep(10000);
                }
            });
        }
    }

}
