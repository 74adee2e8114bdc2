/*
 * Content of a taskbar balloon notification that shows BalloonText. A close requested by the
 * parent TaskbarIcon is intercepted so the control can mark itself closing and run ClosingAction.
 * The popup is closed only when the fade-out animation reports completion. Hovering keeps the
 * balloon open by restarting its close timer until closing has begun.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;
using System.Diagnostics;

namespace Quabevo.View.Home.Specific
{
    /// <summary>
    /// Interaction logic for MessageNotifyBalloon.xaml
    /// </summary>
    public partial class MessageNotifyBalloon : UserControl
    {
        public static readonly DependencyProperty BalloonTextProperty =
         DependencyProperty.Register("BalloonText", typeof(string), typeof(MessageNotifyBalloon),
           new FrameworkPropertyMetadata(""));

        public string BalloonText
        {
            get { return (string)GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }

        /// <summary>
        /// Set once closing starts and never cleared, so later hovers no longer restart the close
        /// timer.
        /// </summary>
        private bool isClosing = false;
        public Action ClosingAction { get; set; }

        public string NavigateUri = "www.vendor.example";

        public MessageNotifyBalloon()
        {
            InitializeComponent();
            // make sure we get the closed event when the user clicks the close button
            TaskbarIcon.AddBalloonClosingHandler(this, OnBalloonClosing);
        }

        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            e.Handled = true; //suppresses the popup from being closed immediately
            isClosing = true;
            if (ClosingAction != null)
            {
                ClosingAction();
            }
        }



        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // GetParentTaskbarIcon finds the TaskbarIcon hosting this balloon, and that icon
            // performs the close.
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isClosing) return;
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.ResetBalloonCloseTimer();
        }

        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            // The cast throws if the control's parent is not a Popup.
            Popup pp = (Popup)Parent;
            pp.IsOpen = false;
        }

        private void ViewInWebSite(object sender, RoutedEventArgs e)
        {
            // Hands NavigateUri to the shell, which opens it with the default handler for that
            // kind of address.
            Process.Start(NavigateUri);
        }
    }
}
