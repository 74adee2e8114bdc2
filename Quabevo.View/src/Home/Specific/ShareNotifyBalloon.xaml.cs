/*
 * Shows a taskbar balloon that offers the user a share action. The closing request is intercepted
 * and marked as handled, and the control records that closing has begun. While the balloon is
 * open, hovering restarts the close timer; once closing has begun it no longer does. When the
 * fade-out completes, the hosting popup is closed. The Share button closes the balloon, logs the
 * action and opens the share dialog.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface.Home;

namespace Quabevo.View.Home.Specific
{
    /// <summary>
    /// ShareNotifyBalloon.xaml 的交互逻辑
    /// </summary>
    public partial class ShareNotifyBalloon : UserControl
    {
        private Window _owner;

        private TaskbarIcon barIcon;
        /// <summary>
        /// Set by OnBalloonClosing and read by grid_MouseEnter, so hovering during the fade-out
        /// cannot restart the close timer.
        /// </summary>
        private bool isClosing;
        public ShareNotifyBalloon(Window owner,TaskbarIcon _barIcon)
        {
            InitializeComponent();

            _owner = owner;
            // Registers OnBalloonClosing so this control sees close requests for the balloon it
            // sits in.
            TaskbarIcon.AddBalloonClosingHandler(this, OnBalloonClosing);

            barIcon = _barIcon;
        }


        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            // 标记为关闭状态
            e.Handled = true; // Won't close the balloon without animation
            isClosing = true;
        }



        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var taskbarIcon = TaskbarIcon.GetParentTaskbarIcon(this);
            taskbarIcon.CloseBalloon();
        }



        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isClosing)
                return;

            // 鼠标进入状态
            var taskbarIcon = TaskbarIcon.GetParentTaskbarIcon(this);
            // Restarting the timer keeps the balloon open for as long as the pointer stays over
            // it.
            taskbarIcon.ResetBalloonCloseTimer();
        }

        private void OnFadeOutCompleted(object sender, System.EventArgs e)
        {
            // The cast requires this control's direct parent to be a Popup; any other parent
            // throws InvalidCastException.
            var popup = (System.Windows.Controls.Primitives.Popup)Parent;
            popup.IsOpen = false;
        }

        private void Share_Click(object sender, RoutedEventArgs e)
        {
            barIcon.CloseBalloon();
            BehaviorLogAttribute.Write("右下角提示框-立即分享");
            ViewManager.ShowDialog<IShareDetailViewModel>();
            // The stored icon reference is released once the share dialog returns.
            barIcon = null;
        }
    }
}
