using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Quabevo.Module.QuoteBill.Specific
{
    /// <summary>
    /// Interaction logic for QuoteNotifyBalloon.xaml
    /// </summary>
    public partial class QuoteNotifyBalloon : UserControl
    {

        public static readonly DependencyProperty BalloonTextProperty =
            DependencyProperty.Register("BalloonText", typeof (string), typeof (QuoteNotifyBalloon),
                                        new FrameworkPropertyMetadata(""));

        public string BalloonText
        {
            get { return (string) GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }

        /// <summary>
        /// Set once the fade-out begins and never cleared, so hovering after that no longer
        /// restarts the close timer.
        /// </summary>
        private bool isClosing;
        public string NavigateUri = "www.quotevendor.example";
        public QuoteNotifyBalloon()
        {
            InitializeComponent();
            // Intercepts the tray icon's close request so the XAML BalloonClosing trigger can play
            // the fade-out before the popup really closes.
            Core.WPF.Infrastructure.Controls.TaskbarIcon.AddBalloonClosingHandler(this, OnBalloonClosing);
        }

        /// <summary>
        /// By subscribing to the balloon's closing event, we can take action
        /// if the user closes the balloon by click.
        /// </summary>
        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            e.Handled = true; //suppresses the popup from being closed immediately
            isClosing = true; //the fade-out animation will be triggered next
        }

        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The balloon must be hosted by a TaskbarIcon. Closing goes through the icon so the
            // click follows the same BalloonClosing and fade-out path as a timed close.
            Core.WPF.Infrastructure.Controls.TaskbarIcon tb = Core.WPF.Infrastructure.Controls.TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();

        }


        /// <summary>
        /// If the users hovers over the balloon, we don't close it.
        /// </summary>
        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            //if we're already running the fade-out animation, do not interrupt anymore
            //(makes no sense anyway). The tray icon is no longer the mouse event source anyway.
            if (isClosing) return;

            //the tray icon only hides the balloon after a certain time, 
            //it does not handle user interaction with the balloon
            Core.WPF.Infrastructure.Controls.TaskbarIcon tb = Core.WPF.Infrastructure.Controls.TaskbarIcon.GetParentTaskbarIcon(this);
            tb.ResetBalloonCloseTimer();
        }

        /// <summary>
        /// closes the popup once the fade-out animation completed.
        /// The animation was triggered in XAML.
        /// </summary>
        private void OnFadeOutCompleted(object sender, System.EventArgs e)
        {
            // This requires the balloon to be the direct child of a Popup, and the cast throws
            // otherwise. It runs only after the 0.3 second fade-out storyboard completes.
            Popup pp = (Popup)Parent; //the XAML code is used inside the Popup, 
            //thus we can access it by the parent property.
            pp.IsOpen = false; //close the popup
        }


        private void ViewInWebSite(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(NavigateUri);
        }
    }
}
