/*
 * Code-behind for the balloon control that a taskbar icon shows for quotes. The constructor
 * registers a closing handler that records when the balloon starts closing. Until then, hovering
 * the balloon keeps restarting the icon's close timer. The close image asks the parent icon to
 * close the balloon. When the fade-out finishes, the hosting Popup is closed. A click handler
 * opens NavigateUri.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.QuoteBill.Specific
{
    /// <summary>
    /// Interaction logic for QuoteNotifyBalloon.xaml
    /// </summary>
    public partial class QuoteNotifyBalloon : UserControl
    {
        /// <summary>
        /// Text shown in the balloon; it defaults to an empty string.
        /// </summary>
        public static readonly DependencyProperty BalloonTextProperty =
            DependencyProperty.Register("BalloonText", typeof(string), typeof(QuoteNotifyBalloon),
                                        new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Set once closing has begun; it is never reset, so the hover timer reset stops for this
        /// instance.
        /// </summary>
        bool isClosing = false;
        /// <summary>
        /// A public field, so callers can change the target before the link handler runs.
        /// </summary>
        public string NavigateUri = "www.quotes.example";

        public QuoteNotifyBalloon()
        {
            InitializeComponent();

            TaskbarIcon.AddBalloonClosingHandler(this, this.OnBalloonClosing);
        }

        public string BalloonText
        {
            get { return (string)GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }

        void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            // Marks the closing event handled and records the state so grid_MouseEnter stops
            // resetting the timer.
            e.Handled = true;
            isClosing = true;
        }

        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the taskbar icon that hosts this balloon.
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isClosing)
                return;
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            //resets the popup's timer as long ass the mouse is over the popup
            tb.ResetBalloonCloseTimer();
        }

        private void OnFadeOutCompleted(object sender, System.EventArgs e)
        {
            // Expects the balloon to sit directly inside a Popup; any other parent makes the cast
            // throw.
            Popup pp = (Popup)this.Parent;
            pp.IsOpen = false;
        }

        private void ViewInWebSite(object sender, RoutedEventArgs e)
        {
            // Hands the URI to the operating system shell, which picks the program that opens it.
            System.Diagnostics.Process.Start(this.NavigateUri);
        }
    }
}
