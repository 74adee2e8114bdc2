/*
 * Shows a tray balloon prompting the user to log in and hides it again on a schedule. A
 * thread-pool timer started by StartTimer ticks every 30 seconds after a 30-second delay; each
 * tick opens the balloon once it has been closed for 60 minutes and closes it after it has been
 * open for 5 minutes. Static open and close timestamps and an opened flag, set by Open and by the
 * balloon's ClosingAction, carry state between ticks.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Threading;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.View.Home.Specific;
using Quabevo.Core.Container;
using Quabevo.Data.Service;
using LoginStoring = Quabevo.Data.Service.LoginStoring;

namespace Quabevo.View
{
    public class LoginPopup
    {
        /// <summary>
        /// Kept from the last successful Open so Close can dismiss that balloon; null means there
        /// is nothing to close.
        /// </summary>
        static private TaskbarIcon _taskbarIcon;

        static bool _loginPopupHasOpened = false;
        static readonly double _loginPopupOpenThreshold;
        static readonly double _loginPopupCloseThreshold;
        static readonly TimeSpan _dueTime;
        static readonly TimeSpan _period;
        static Timer _loginPopupTimer;
        static DateTime _loginPopupPreOpenTime;
        /// <summary>
        /// Starts as DateTime.MinValue, so the first tick after StartTimer may open the balloon.
        /// </summary>
        static DateTime _loginPopupPreCloseTime;

        private LoginPopup() { }

        public static void Open()
        {
            // Nothing to prompt when already logged in or when the stored login info is locked.
            if (LoginStoring.IsLoginSuccess)
                return;

			var loginInfo = ClassFactory.GetInstance<ILoginInfoService>().GetLoginInfo();
			if (loginInfo != null && loginInfo.HasLock)
				return;

            // Timer callbacks run on a pool thread, so the balloon is built and shown through
            // UIThread.Invoke.
            UIThread.Invoke(
                () =>
                {
                    if (Application.Current == null || Application.Current.MainWindow == null)
                        return;

                    var noticeView = new MessageNotifyBalloon();
                    // Records the close time and clears the opened flag, which restarts the
                    // 60-minute wait in CanOpen.
                    noticeView.ClosingAction =
                        () =>
                        {
                            _loginPopupPreCloseTime = DateTime.Now;
                            _loginPopupHasOpened = false;
                        };

                    // A failure finding the TaskbarIcon or showing the balloon is swallowed before
                    // the opened flag is set, so a later tick tries again.
                    try
                    {
                        _taskbarIcon = Application.Current.MainWindow.FindVisualChild<TaskbarIcon>();
                        _taskbarIcon.ShowCustomBalloon(noticeView, PopupAnimation.Slide, null);
                        _loginPopupPreOpenTime = DateTime.Now;
                        _loginPopupHasOpened = true;
                    }
                    catch
                    { }
                }
            );
        }

        /// <summary>
        /// Leaves the opened flag and timestamps alone; they change only through the balloon's
        /// ClosingAction.
        /// </summary>
        public static void Close()
        {
            if (_taskbarIcon == null)
                return;
            try
            {
                _taskbarIcon.CloseBalloon();
                _taskbarIcon = null;
            }
            catch
            { }
        }

        /// <summary>
        /// Lets callers postpone the next automatic opening, since CanOpen measures its 60 minutes
        /// from this time.
        /// </summary>
        public static void SetPreCloseTime(DateTime datetime)
        {
            _loginPopupPreCloseTime = datetime;
        }

        /// <summary>
        /// Does nothing while a timer exists; DisposeTimer clears it so a new one can be started.
        /// </summary>
        public static void StartTimer()
        {
            if (_loginPopupTimer == null)
                _loginPopupTimer = new Timer(TimerCallback, null, _dueTime, _period);
        }

        public static void DisposeTimer()
        {
            if (_loginPopupTimer != null)
            {
                _loginPopupTimer.Dispose();
                _loginPopupTimer = null;
            }
        }

        private static void TimerCallback(Object state)
        {
            if (CanOpen())
                Open();

            if (CanClose())
                Close();
        }

        /// <summary>
        /// Example: closed at 10:00, this fails until 11:00, so the balloon opens on the first tick
        /// at or after 11:00.
        /// </summary>
        private static bool CanOpen()
        {
            if (_loginPopupHasOpened)
                return false;

            if ((DateTime.Now - _loginPopupPreCloseTime).TotalSeconds < _loginPopupOpenThreshold)
                return false;

            return true;
        }

        /// <summary>
        /// Example: opened at 10:00, the balloon closes on the first tick at or after 10:05.
        /// </summary>
        private static bool CanClose()
        {
            if (!_loginPopupHasOpened)
                return false;

            if ((DateTime.Now - _loginPopupPreOpenTime).TotalSeconds < _loginPopupCloseThreshold)
                return false;

            return true;
        }

        /// <summary>
        /// Runs before any static member is used, giving thresholds of 3600 and 300 seconds and a
        /// 30-second timer delay and period.
        /// </summary>
        static LoginPopup()
        {
            System.TimeSpan delta = TimeSpan.FromMinutes(60);
            _loginPopupOpenThreshold = delta.TotalSeconds;
            _loginPopupCloseThreshold = TimeSpan.FromMinutes(5).TotalSeconds;

            _dueTime = TimeSpan.FromSeconds(30);
            _period = TimeSpan.FromSeconds(30);
        }
    }
}
