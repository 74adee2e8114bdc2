/*
 * Shows a tray-icon notification balloon with a text, runs a navigation action passed in when
 * asked, and then closes. The constructor registers Balloon_Closing with the TaskbarIcon. Once
 * that handler has fired, _isClosing stops mouse-enter from restarting the close timer. ShowView
 * and the close image both close the balloon through the tray icon. When the fade-out completes,
 * the Popup that hosts the control is closed. DataContext is the control itself, so bindings
 * resolve against NotifyContent and BalloonText.
 */
#region using

using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.InquiryAndQuotation.Specific;

#endregion

namespace Quabevo.View.Common.Views
{
    /// <summary>
    /// Interaction logic for CommonNotifyBalloon.xaml
    /// </summary>
    public partial class CommonNotifyBalloon
    {
        #region Fields

        /// <summary>
        /// Backing store for BalloonText, with an empty string as the default.
        /// </summary>
        public static readonly DependencyProperty BalloonTextProperty =
             DependencyProperty.Register("BalloonText", typeof(string), typeof(QuoteNotifyBalloon), new FrameworkPropertyMetadata(""));

        private readonly System.Action _navigateAction;
        /// <summary>
        /// Set when the tray icon starts closing the balloon and never cleared afterwards, so from
        /// then on grid_MouseEnter no longer resets the close timer.
        /// </summary>
        private bool _isClosing;

        #endregion

        #region Constructor

        public CommonNotifyBalloon(string notifyContent, System.Action navigateAction)
        {
            _navigateAction = navigateAction;
            InitializeComponent();

            // Pointing the DataContext at the control lets markup bind straight to its own
            // properties.
            DataContext = this;

            // 为Balloon增加Closing Callback
            TaskbarIcon.AddBalloonClosingHandler(this, Balloon_Closing);

            NotifyContent = notifyContent;
            _navigateAction = navigateAction;
        }

        #endregion

        #region Methods

        /// <summary>
        /// 执行导航操作并关闭托盘通知
        /// </summary>
        public void ShowView()
        {
            // The navigation action is optional; when it is null, ShowView only closes the
            // balloon.
            if (_navigateAction != null)
            {
                _navigateAction.Invoke();
            }

            // 关闭托盘通知
            TaskbarIcon taskbar = Application.Current.MainWindow.FindVisualChild<TaskbarIcon>();
            // 点击关闭时，关闭泡泡窗体
            taskbar.CloseBalloon();
        }

        /// <summary>
        /// balloon被关闭时的CallBack
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Balloon_Closing(object sender, RoutedEventArgs e)
        {
            // Marks the closing event handled and records that closing has begun, which
            // grid_MouseEnter checks.
            e.Handled = true;
            _isClosing = true;
        }

        #region Event Handlers

        /// <summary>
        /// 关闭托盘通知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // 关闭托盘通知
            TaskbarIcon taskbar = TaskbarIcon.GetParentTaskbarIcon(this);
            // 点击关闭时，关闭泡泡窗体
            taskbar.CloseBalloon();
        }

        /// <summary>
        /// 鼠标进入时重置泡泡的关闭计时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Once closing has started, hovering must not keep the balloon alive.
            if (_isClosing)
            {
                return;
            }
            var taskbar = TaskbarIcon.GetParentTaskbarIcon(this);
            taskbar.ResetBalloonCloseTimer();
        }

        /// <summary>
        /// 淡出事件完成后调用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFadeOutCompleted(object sender, System.EventArgs e)
        {
            // The direct parent must be a Popup; otherwise this cast throws InvalidCastException.
            var popup = (Popup)Parent;
            popup.IsOpen = false;
        }

        #endregion

        #endregion
        #region Properties

        public string NotifyContent { get; set; }

        public string BalloonText
        {
            get { return (string)GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }
        #endregion
    }
}
