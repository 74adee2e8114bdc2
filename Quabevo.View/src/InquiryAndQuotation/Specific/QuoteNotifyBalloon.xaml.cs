/*
 * A user control that a TaskbarIcon shows as a balloon. It displays BalloonText, closes through
 * the icon when the close image is pressed, and restarts the icon's close timer while the pointer
 * enters the grid. Once the icon raises its balloon-closing event, the isClosing flag stops
 * further timer resets. The click handler passes NavigateUri to Process.Start.
 */
namespace Quabevo.View.InquiryAndQuotation.Specific
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    using Quabevo.Core.WPF.Infrastructure.Controls;

    /// <summary>
    /// 报价通知气泡
    /// </summary>
    public partial class QuoteNotifyBalloon : UserControl
    {
        /// <summary>
        /// 气泡文本依赖属性
        /// </summary>
        public static readonly DependencyProperty BalloonTextProperty =
            DependencyProperty.Register("BalloonText", typeof(string), typeof(QuoteNotifyBalloon), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// 跳转地址
        /// </summary>
        public string NavigateUri = "www.trade-portal.example";

        /// <summary>
        /// Set once the balloon-closing event arrives and never cleared, so grid_MouseEnter stops
        /// calling ResetBalloonCloseTimer for the rest of this balloon's life.
        /// </summary>
        private bool isClosing;

        public QuoteNotifyBalloon()
        {
            this.InitializeComponent();
            // Attaches OnBalloonClosing to the icon's routed balloon-closing event on this
            // control, which is how isClosing gets set.
            TaskbarIcon.AddBalloonClosingHandler(this, this.OnBalloonClosing);
        }

        /// <summary>
        /// 获取或设置气泡文本
        /// </summary>
        public string BalloonText
        {
            get { return (string)this.GetValue(BalloonTextProperty); }
            set { this.SetValue(BalloonTextProperty, value); }
        }

        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            // Marking the routed event handled keeps it from reaching later handlers on its route.
            e.Handled = true;
            this.isClosing = true;
        }

        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var taskbarIcon = TaskbarIcon.GetParentTaskbarIcon(this);
            taskbarIcon.CloseBalloon();
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (this.isClosing)
            {
                return;
            }

            var taskbarIcon = TaskbarIcon.GetParentTaskbarIcon(this);
            taskbarIcon.ResetBalloonCloseTimer();
        }

        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            // The cast assumes the direct parent is a Popup and throws InvalidCastException
            // otherwise.
            var popup = (Popup)this.Parent;
            popup.IsOpen = false;
        }

        private void ViewInWebSite(object sender, RoutedEventArgs e)
        {
            // NavigateUri is a public field, so callers can replace the target before the click.
            Process.Start(this.NavigateUri);
        }
    }
}
