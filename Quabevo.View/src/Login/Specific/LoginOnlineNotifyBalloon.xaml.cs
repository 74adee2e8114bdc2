using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Media.Animation;
using Quabevo.Core.WPF.Infrastructure.Controls;

namespace Quabevo.View.Login.Specific
{
    public partial class LoginOnlineNotifyBalloon : UserControl
    {

        //We are using a DependencyProperty as the backing store for BalloonText.  
        public static readonly DependencyProperty BalloonTextProperty =
        DependencyProperty.Register("BalloonText", typeof(string),
        typeof(LoginOnlineNotifyBalloon), new FrameworkPropertyMetadata(""));

        /// <summary>
        /// Has no scheme, so Process.Start relies on the shell to resolve it as a web address.
        /// </summary>
        public string NavigateUri = "www.quabevo.com";

        public string BalloonText
        {
            get { return (string)GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }

        //set once the balloon has started closing
        private bool isClosing;
        public LoginOnlineNotifyBalloon()
        {
            InitializeComponent();
            // Binds the TextBlock to this control's own BalloonText property.
            this.DataContext = this;

            //In order to catch the close event, we need somehow to get access to  
            //the DependencyObjectand handle the RoutedEvent. The easiest way is to create  
            // an attached event handler that we can use  
            TaskbarIcon.AddBalloonClosingHandler(this, OnBalloonClosing);

        }

        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            //the passed-in routed event args contains a Handled property.
            //By setting this to true, we suppress the default closing of the popup.  
            e.Handled = true;
            // Set once closing starts; grid_MouseEnter checks it so hovering can no longer restart
            // the close timer.
            isClosing = true;
        }
        #region IconNotify Event

        /// <summary>  
        /// Closes the balloon.  
        /// </summary>  
        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();
        }

        /// <summary>  
        /// If the users hovers over the balloon, we don't close it.  
        /// </summary>  
        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            //if the balloon is already closing, do not interrupt anymore  
            if (isClosing)
                return;

            //the tray icon assigned this attached property to simplify access  
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            // Keeps the balloon open for another full timeout while the pointer is over it.
            tb.ResetBalloonCloseTimer();
        }

        /// <summary>  
        /// The closing-animation was completed - close the popup.  
        /// </summary>  
        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            // The balloon is hosted directly in a Popup; any other parent makes this cast throw.
            Popup pp = (Popup)this.Parent;
            pp.IsOpen = false;
        }
        #endregion

        private void ViewInWebSite(object sender, RoutedEventArgs e)
        {
            Process.Start(NavigateUri);
        }



        public void ReCallNow()
        {
            // Failures opening the chat link are swallowed so a missing browser cannot crash the
            // caller.
            string webUrl = "http://wpa.qq.com/msgrd?v=3&uin=100000001&site=qq&menu=yes";
            try
            {
                Process.Start(webUrl);
            }
            catch (Exception)
            {
            }
          

        }
    }
}
